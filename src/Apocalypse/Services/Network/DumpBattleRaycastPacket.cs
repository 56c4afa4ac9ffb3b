/*
 * Standalone network packet, outside the battle session hierarchy, that carries raycast dump data
 * labelled with the player and game ids.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class DumpBattleRaycastPacket : NetworkPacket
    {
        /// <summary>
        /// Backing fields are hidden from the debugger because the public properties expose the
        /// same values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid playerId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid gameId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Apocalypse.Services.Network.DumpRaycastData dumpRaycastData;

        [ProtoMember(1)]
        public Guid PlayerId { get => playerId; set => playerId = value; }
        [ProtoMember(2)]
        public Guid GameId { get => gameId; set => gameId = value; }
        /// <summary>
        /// Stays null unless set, because the contract creates no default instance.
        /// </summary>
        [ProtoMember(3)]
        public Apocalypse.Services.Network.DumpRaycastData DumpRaycastData { get => dumpRaycastData; set => dumpRaycastData = value; }
    }
}
