/*
 * Destroyable structure settings: hit points, damage reduction, shield, blocking flags, placement
 * limits, event ids and buffs given to attackers and defenders.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class StructureConfig : AConfig
    {
        [ProtoMember(1)] public string DamagedEventId;
        [ProtoMember(2)] public float DamageReduction;
        [ProtoMember(3)] public string DestroyedEventId;
        [ProtoMember(4)] public float Hp;
        [ProtoMember(5)] public bool IsMovementBlocker;
        [ProtoMember(6)] public bool IsViewBlocker;
        [ProtoMember(7)] public int LimitAmount;
        [ProtoMember(8)] public int LimitDistance;
        [ProtoMember(9)] public float ShieldValue;
        [ProtoMember(10)] public float Weight;
        [ProtoMember(11)] public GeometryBuffs AttackerBuffs;
        [ProtoMember(12)] public GeometryBuffs DefenceBuffs;
    }
}
