/*
 * Request side of a ping exchange, carrying a MessageId required by IRequestMessage and a Nonce,
 * both tagged for protobuf; PongMessage copies both back.
 */
using System;
using System.Diagnostics;
using Apocalypse.NetClient.Network;

namespace Apocalypse.NetClient.Models.System
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class PingMessage : ASystemMessage, IRequestMessage
    {
        /// <summary>
        /// Hidden from the debugger so watch windows show only the MessageId property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        uint _messageId;
        
        [ProtoBuf.ProtoMember(1)]
        public uint MessageId
        {
            get { return _messageId; }
            set { _messageId = value; }
        }

        [ProtoBuf.ProtoMember(2)]
        public int Nonce;

        public PingMessage()
        {
        }

        /// <summary>
        /// MessageId stays 0 here and must be assigned separately.
        /// </summary>
        public PingMessage(int nonce)
        {
            Nonce = nonce;
        }
    }
}
