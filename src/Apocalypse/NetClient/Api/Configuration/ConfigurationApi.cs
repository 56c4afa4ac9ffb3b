using Apocalypse.NetClient.Network;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Apocalypse.NetClient.Api.Configuration
{
    /// <summary>
    /// Methods used to communicate with the Apocalypse service for
    /// fetching configuration objects.
    /// </summary>
    public class ConfigurationApi : GeneralApi
    {
        /// <summary>
        /// Only the static members are meant to be used.
        /// </summary>
        private ConfigurationApi() { }

        /// <summary>
        /// Request the configuration object for a particular type from Apocalypse.
        /// </summary>
        /// <param name="commClient"></param>
        public static void GetConfig(ICommClient commClient, Type type,
            Action<ConfigurationResponse> callback,
            Action<CommException> errorHandler = null, uint timeout = 0)
        {
            // The request goes to sv/config/{playerId}. SendAndTrack pairs the reply with
            // callback. The cast hands the callback null if the reply is not a
            // ConfigurationResponse.
            var responseChannel = Channels.GetCallingPlayerChannel(Channels.ServerConfigChannel, commClient.PlayerId);
            commClient.SendAndTrack(
                new CommChannel(responseChannel, QosLevel.AtLeastOnce),
                new ConfigurationRequest { TypeName = type.FullName },
                message => callback(message as ConfigurationResponse),
                errorHandler,
                timeout
            );
        }

        /// <summary>
        /// Request several configuration objects.
        /// </summary>
        /// <param name="commClient"></param>
        public static void GetMultiConfig(ICommClient commClient, IEnumerable<Type> type,
            Action<ConfigurationResponse> callback,
            Action<CommException> errorHandler = null, uint timeout = 0)
        {
            var responseChannel = Channels.GetCallingPlayerChannel(Channels.ServerConfigChannel, commClient.PlayerId);
            // Types are identified by FullName. ToList enumerates the sequence once, here, before
            // sending.
            var typeNamesList = type.Select(x => x.FullName).ToList();
            commClient.SendAndTrack(
                new CommChannel(responseChannel, QosLevel.AtLeastOnce),
                new ConfigurationRequest { TypeNames = typeNamesList },
                message => callback(message as ConfigurationResponse),
                errorHandler,
                timeout
            );
        }

        /// <summary>
        /// Request the configuration object for a particular type from Apocalypse,
        /// using a generic.
        /// </summary>
        /// <param name="commClient"></param>
        public static void GetConfig<T>(ICommClient commClient,
            Action<ConfigurationResponse> callback,
            Action<CommException> errorHandler = null, uint timeout = 0)
        {
            // Only supplies typeof(T). Behaviour is identical to the Type overload.
            GetConfig(commClient, typeof(T), callback, errorHandler, timeout);
        }
    }
}
