/*
 * Reply to a configuration request: field 1 holds the request id, field 2 a single config object
 * and field 3 a string-keyed map of config objects, both typed as the ATransportObject base.
 */
namespace Apocalypse.NetClient.Api.Configuration
{
    using ProtoBuf;
    using Apocalypse.NetClient.Network;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    [ProtoContract]
    public class ConfigurationResponse : AConfigurationMessage, IResponseMessage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint requestMessageId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Apocalypse.NetClient.Network.ATransportObject config;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, Apocalypse.NetClient.Network.ATransportObject> configs;

        /// <summary>
        /// A value keeps its concrete subtype through a round trip only if protobuf-net knows that
        /// subtype, through ProtoInclude on its base chain or through the runtime model.
        /// </summary>
        [ProtoMember(2)]
        public Apocalypse.NetClient.Network.ATransportObject Config { get => config; set => config = value; }
        /// <summary>
        /// There is no initializer, so a reply with no entries deserializes with Configs left null.
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<string, Apocalypse.NetClient.Network.ATransportObject> Configs { get => configs; set => configs = value; }
        [ProtoMember(1)]
        public uint RequestMessageId { get => requestMessageId; set => requestMessageId = value; }
    }
}
