/*
 * Battle command aimed at units named in Units; its five subtypes, GotoOpenChestPacket through
 * PrototypeUnitAttackCommandPacket, use tags 100 to 0x68 (100–104).
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract, ProtoInclude(100, typeof(GotoOpenChestPacket)), ProtoInclude(0x65, typeof(RepairWallPacket)), ProtoInclude(0x66, typeof(SkillCommandPacket)), ProtoInclude(0x67, typeof(PrototypeMoveCommandPacket)), ProtoInclude(0x68, typeof(PrototypeUnitAttackCommandPacket))]
    public class BattlePlayerCommandPacket : BattleCommandPacket
    {
        /// <summary>
        /// This field 1 does not clash with SendTick's field 1 because protobuf-net nests each type
        /// level in its own message; an empty array deserializes as null.
        /// </summary>
        [ProtoMember(1)]
        public string[] Units;
    }
}
