/*
 * Reply to a PingMessage: the copying constructor takes the ping's MessageId into
 * RequestMessageId, as IResponseMessage requires, and its Nonce, so a reply can be matched to its
 * request.
 */
using System;
using System.Diagnostics;
using Apocalypse.NetClient.Network;

namespace Apocalypse.NetClient.Models.System
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class PongMessage : ASystemMessage, IResponseMessage
    {
        /// <summary>
        /// Hidden from the debugger so watch windows show only the RequestMessageId property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        uint _requestMessageId;

        [ProtoBuf.ProtoMember(1)]
        public uint RequestMessageId
        {
            get { return _requestMessageId; }
            set { _requestMessageId = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        public int Nonce;

        public PongMessage()
        {
        }

        /// <summary>
        /// The ping must be non-null; reading MessageId from a null argument throws
        /// NullReferenceException.
        /// </summary>
        public PongMessage(PingMessage pingMessage)
        {
            RequestMessageId = pingMessage.MessageId;
            Nonce = pingMessage.Nonce;
        }
    }
}
