/*
 * Game session reply: field 1 holds the request id and field 2 the session state packet, which is
 * a public field rather than a property.
 */
namespace Apocalypse.NetClient.Api.Game
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Messages.Game;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class GameSessionResponse : AGameMessage, IResponseMessage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint requestMessageId;

        /// <summary>
        /// Stays null when the reply carries no state, because nothing creates a default instance.
        /// </summary>
        [ProtoMember(2)]
        public Apocalypse.NetClient.Messages.Game.GameSessionStatePacket GameSessionState;

        [ProtoMember(1)]
        public uint RequestMessageId { get => requestMessageId; set => requestMessageId = value; }
    }
}
