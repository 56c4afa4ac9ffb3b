/*
 * Answer to a game-mode request: field 1 holds the request id and field 2 a list of GameMode
 * entries.
 */
namespace Apocalypse.NetClient.Api.Game
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Models.Game;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class GameModesResponse : AGameMessage, IResponseMessage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint requestMessageId;
        /// <summary>
        /// There is no initializer, so a response carrying no modes deserializes with GameModes
        /// null rather than as an empty list, and callers should check before iterating.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GameMode> gameModes;

        [ProtoMember(1)]
        public uint RequestMessageId { get => requestMessageId; set => requestMessageId = value; }
        [ProtoMember(2)]
        public List<GameMode> GameModes { get => gameModes; set => gameModes = value; }
    }
}
