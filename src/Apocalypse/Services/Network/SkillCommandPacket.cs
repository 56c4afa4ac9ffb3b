/*
 * Player command carrying a skill name in field 3 and a 2D position in float fields 1 and 2.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class SkillCommandPacket : BattlePlayerCommandPacket
    {
        [ProtoMember(1)]
        public float PosX;
        [ProtoMember(2)]
        public float PosY;
        [ProtoMember(3)]
        public string Skill;
    }
}
