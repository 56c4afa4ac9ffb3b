/*
 * Human unit settings. This is the only unit config that UnitConstructionParams reads move and hit
 * event ids from, through MovementEventId and OnHitEventId. Armor, weapon, skill and skin ids are
 * separate string references.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class HumanUnitConfig : AConfig
    {
        [ProtoMember(1)] public string ArmorId;
        [ProtoMember(2)] public float Drag;
        [ProtoMember(3)] public Gender Gender;
        [ProtoMember(4)] public int HitPoints;
        [ProtoMember(5)] public bool PlayerCanTake;
        [ProtoMember(6)] public string MovementEventId;
        [ProtoMember(7)] public float MovementSpeed;
        [ProtoMember(8)] public string OnHitEventId;
        [ProtoMember(9)] public float PushDamageModifier;
        [ProtoMember(10)] public float PushFragileModifier;
        [ProtoMember(11)] public string[] SkillIds;
        [ProtoMember(12)] public float TurnSpeed;
        [ProtoMember(13)] public float VisibleRange;
        [ProtoMember(14)] public string WeaponId;
        [ProtoMember(15)] public float Weight;
        [ProtoMember(16)] public string SkinId;
        [ProtoMember(17)] public float Radius;
    }
}
