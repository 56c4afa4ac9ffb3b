/*
 * Game search request: field 1 is the message id, field 2 the player's battle data and field 3 the
 * game mode name.
 */
namespace Apocalypse.NetClient.Api.Game
{
    using Apocalypse.NetClient.Network;
    using Apocalypse.Services.Network;
    using ProtoBuf;
    using System;
    using System.Diagnostics;

    [Serializable, ProtoContract]
    public class FindGameRequest : AGameMessage, IRequestMessage
    {
        /// <summary>
        /// Hidden in the debugger because the MessageId property shows the same value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint messageId;
        [ProtoMember(2)]
        public BattlePlayerData PlayerData;
        [ProtoMember(3)]
        public string GameMode;

        [ProtoMember(1)]
        public uint MessageId { get => messageId; set => messageId = value; }
    }
}
