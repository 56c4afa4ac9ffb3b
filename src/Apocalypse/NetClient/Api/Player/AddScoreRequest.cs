/*
 * Player request carrying a message id in field 1 and a signed score increment in field 2.
 */
namespace Apocalypse.NetClient.Api.Player
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class AddScoreRequest : APlayerMessage, IRequestMessage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint messageId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int scoreInc;

        [ProtoMember(1)]
        public uint MessageId { get => messageId; set => messageId = value; }
        /// <summary>
        /// Uses plain int encoding with no zigzag format set, so a negative increment is written as
        /// a ten-byte varint.
        /// </summary>
        [ProtoMember(2)]
        public int ScoreInc { get => scoreInc; set => scoreInc = value; }
    }
}
