/*
 * Robot unit settings. UnitConstructionParams reads the movement and physical values. Its
 * NavPointFlags is a raw int, while that constructor takes the flags as a separate argument.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class RobotUnitConfig : AConfig
    {
        [ProtoMember(1)] public string ArmorId;
        [ProtoMember(2)] public SelectTargetWeight AttackStrategy;
        [ProtoMember(3)] public float Drag;
        [ProtoMember(4)] public int HitPoints;
        [ProtoMember(5)] public float MovementSpeed;
        [ProtoMember(6)] public int NavPointFlags;
        [ProtoMember(7)] public float PushDamageModifier;
        [ProtoMember(8)] public float PushFragileModifier;
        [ProtoMember(9)] public string Skin;
        [ProtoMember(10)] public float TurnSpeed;
        [ProtoMember(11)] public float VisibleRange;
        [ProtoMember(12)] public string WeaponId;
        [ProtoMember(13)] public float Weight;
        [ProtoMember(14)] public float Radius;
        [ProtoMember(15)] public bool IsFlyingUnit;
    }
}
