/*
 * Protobuf request message that sends a push notification token together with the platform it
 * belongs to.
 */
using ProtoBuf;
using System;

namespace Apocalypse.NetClient.Api.Player {
    [ProtoBuf.ProtoContract, Serializable]
    public class UpdatePushTokenRequest : APlayerMessage, Apocalypse.NetClient.Network.IRequestMessage {
        /// <summary>
        /// Tags 1–3 fix the wire layout; renumbering breaks compatibility with the receiving side.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public uint MessageId { get; set; }

        [ProtoBuf.ProtoMember(2)]
        public string Platform { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public string Token { get; set; }
    }
}
