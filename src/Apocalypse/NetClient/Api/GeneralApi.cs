using Apocalypse.NetClient.Network;
using System;
using System.Linq;

namespace Apocalypse.NetClient.Api
{
    /// <summary>
    /// Initial class for all server APIs, managing sending and response of
    /// generic server message formats with error handling.
    /// </summary>
    public class GeneralApi
    {
        /// <summary>
        /// Protected so the service APIs can derive from it. Their own constructors are private.
        /// </summary>
        protected GeneralApi() { }

        /// <summary>
        /// Sends a response message for a given API call to the requestor.
        /// </summary>
        public static void SendResponse<T>(ICommClient commClient, Guid playerId, uint requestMessageId, T response)
            where T : ATransportObject, IResponseMessage
        {
            // Replies go to the player's base channel, cl/{playerId}, rather than the events
            // channel.
            var recipientChannel = Channels.GetPlayerChannel(playerId);

            // This sets the id on the caller's object, so the requester can match the reply to its
            // tracked request.
            response.RequestMessageId = requestMessageId;
            commClient.Send(new CommChannel(recipientChannel, QosLevel.AtLeastOnce), response);
        }

        /// <summary>
        /// Sends a response message for a given API call to the requestor.
        /// </summary>
        public static void SendResponse<T>(ICommClient commClient, Guid playerId, IRequestMessage request, T response)
            where T : ATransportObject, IResponseMessage
        {
            SendResponse(commClient, playerId, request.MessageId, response);
        }

        /// <summary>
        /// Sends a CommException for a failed API call to the requestor.
        /// </summary>
        public static void SendException(ICommClient commClient, Guid playerId, uint requestMessageId, CommException exception)
        {
            var recipientChannel = Channels.GetPlayerChannel(playerId);

            // Only the exception's short type name and message are sent. The stack trace and inner
            // exception are not carried.
            commClient.Send(new CommChannel(recipientChannel, QosLevel.AtLeastOnce), new CommExceptionWrapper
            {
                RequestMessageId = requestMessageId,
                Type = exception.GetType().Name,
                Message = exception.Message
            });
        }

        /// <summary>
        /// Sends a CommException for a failed API call to the requestor.
        /// </summary>
        public static void SendException(ICommClient commClient, Guid playerId, IRequestMessage request, CommException exception)
        {
            SendException(commClient, playerId, request.MessageId, exception);
        }

        /// <summary>
        /// Parses the entity ID from a client service topic string.
        /// </summary>
        /// <param name="clientServiceTopic">The topic as received from the server.</param>
        /// <returns></returns>
        public static Guid? GetEntityId(string clientServiceTopic)
        {
            try
            {
                // Takes the second-to-last segment, so the topic must end with one segment after
                // the id. Example: "sv/games/{id}/init" yields {id}.
                var entityId = clientServiceTopic.Split(new[] { '/' }).Reverse().Skip(1).First();
                return new Guid(entityId);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the player ID from a client topic string.
        /// </summary>
        /// <param name="clientServiceTopic">The topic as received from the server.</param>
        /// <returns></returns>
        public static Guid? GetPlayerId(string clientServiceTopic)
        {
            try
            {
                // Takes the last segment, as in cl/{playerId}. A topic without '/' is parsed
                // whole.
                var entityId = clientServiceTopic.Split(new[] { '/' }).Last();
                return new Guid(entityId);
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
