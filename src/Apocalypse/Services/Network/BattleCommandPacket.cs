/*
 * Base for battle commands: it holds a send tick and an execution tick, with
 * BattlePlayerCommandPacket, ChangeUnitWeaponPacket and ClearChestPacket as subtypes at tags
 * 100–102.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract, ProtoInclude(100, typeof(BattlePlayerCommandPacket)), ProtoInclude(0x65, typeof(ChangeUnitWeaponPacket)), ProtoInclude(0x66, typeof(ClearChestPacket))]
    public class BattleCommandPacket : BattleSessionPacket
    {
        [ProtoMember(1)]
        public int SendTick;
        /// <summary>
        /// Starts at -1 when constructed rather than 0, so an unassigned tick differs from tick 0.
        /// </summary>
        [ProtoMember(2)]
        public int ExecutionTick = -1;
    }
}
