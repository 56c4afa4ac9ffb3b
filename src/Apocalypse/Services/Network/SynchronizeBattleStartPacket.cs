/*
 * Defines the battle start handshake packets: a player's ready signal, the ticks to start and end
 * once everyone is ready, and a failure that lists the missing players.
 */
using System;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    /// <summary>
    /// Tags 101 to 103 select the subtype inside this base message, and both sides must keep them
    /// fixed.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [ProtoInclude(101, typeof(ReadyToStartBattlePacket))]
    [ProtoInclude(102, typeof(AllPlayersReadyToStartBattlePacket))]
    [ProtoInclude(103, typeof(BattleStartFailedPacket))]
    public class SynchronizeBattleStartPacket : NetworkPacket
    {
    }

    [Serializable]
    [ProtoContract]
    public class ReadyToStartBattlePacket : SynchronizeBattleStartPacket
    {
        [ProtoMember(1)]
        public Guid PlayerId;
    }

    /// <summary>
    /// Tag 1 is unused on the wire; the ticks start at 2.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class AllPlayersReadyToStartBattlePacket : SynchronizeBattleStartPacket
    {
        [ProtoMember(2)]
        public int ServerTickToStart;

        [ProtoMember(3)]
        public int ServerTickToEnd;
    }

    [Serializable]
    [ProtoContract]
    public class BattleStartFailedPacket : SynchronizeBattleStartPacket
    {
        [ProtoMember(1)]
        public Guid[] MissingPlayers;
    }
}
