/*
 * Protobuf contract carrying an error's type and message strings, tied to a request through
 * RequestMessageId.
 */
using ProtoBuf;
using System;

namespace Apocalypse.NetClient.Api {
    [ProtoBuf.ProtoContract, Serializable]
    public class CommExceptionWrapper : Apocalypse.NetClient.Network.ATransportObject {
        /// <summary>
        /// Tag numbers are the wire field ids, so changing one breaks decoding against peers.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public uint RequestMessageId { get; set; }
        [ProtoBuf.ProtoMember(2)]
        public string Type { get; set; }
        [ProtoBuf.ProtoMember(3)]
        public string Message { get; set; }
    }
}
