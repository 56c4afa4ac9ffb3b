/*
 * Focus point unit settings. UnitConstructionParams reads its hit points, movement, turn, visible
 * range, drag, radius, weight and push values. ArmorId, SkillIds, WeaponId and
 * TempHitPointsInNetworkGame are not read there.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class FocusPointConfig : AConfig
    {
        [ProtoMember(1)] public string ArmorId;
        [ProtoMember(2)] public float Drag;
        [ProtoMember(3)] public int HitPoints;
        [ProtoMember(4)] public float MovementSpeed;
        [ProtoMember(5)] public float PushDamageModifier;
        [ProtoMember(6)] public float PushFragileModifier;
        [ProtoMember(7)] public string[] SkillIds;
        [ProtoMember(8)] public int TempHitPointsInNetworkGame;
        [ProtoMember(9)] public float TurnSpeed;
        [ProtoMember(10)] public float VisibleRange;
        [ProtoMember(11)] public string WeaponId;
        [ProtoMember(12)] public float Weight;
        [ProtoMember(13)] public float Radius;
    }
}
