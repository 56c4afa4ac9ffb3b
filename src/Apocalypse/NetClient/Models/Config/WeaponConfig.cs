/*
 * Weapon settings read from protobuf. Cooldowns, reloads and pauses between fire queues are
 * counted in ticks, while WarmupTime and CooldownTimeAfterWarmup are floats.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class WeaponConfig : AConfig
    {
        [ProtoMember(1)] public AreaOfEffectType AreaOfEffect;
        [ProtoMember(2)] public float AreaOfEffectParameter1;
        [ProtoMember(3)] public float AreaOfEffectParameter2;
        [ProtoMember(4)] public int AttackChance;
        [ProtoMember(5)] public int AttackCooldownTicks;
        [ProtoMember(6)] public float AttackDistance;
        [ProtoMember(7)] public float AttackMinDistance;
        [ProtoMember(8)] public int BulletCountInFireQueue;
        [ProtoMember(9)] public EntityMask BulletDamageEntities;
        [ProtoMember(10)] public EntityMask BulletFlyThroughEntities;
        [ProtoMember(11)] public int ClipSize;
        [ProtoMember(12)] public float CritChance;
        [ProtoMember(13)] public float CritMultiplier;
        /// <summary>
        /// Damage is an Int2, one of the ADataType subtypes.
        /// </summary>
        [ProtoMember(14)] public Int2 Damage;
        [ProtoMember(15)] public float PushChance;
        [ProtoMember(16)] public float PushImpulse;
        [ProtoMember(17)] public string ReloadEventId;
        [ProtoMember(18)] public int ReloadTicks;
        [ProtoMember(19)] public string ShootEventId;
        [ProtoMember(20)] public int TimeoutTicksBetweenFireQueues;
        [ProtoMember(21)] public int Weight;
        /// <summary>
        /// Tags 22 to 24 were appended after 21, so existing tags keep their numbers and older data
        /// still decodes.
        /// </summary>
        [ProtoMember(22)] public float AreaOfEffectParameter3;
        [ProtoMember(23)] public float WarmupTime;
        [ProtoMember(24)] public float CooldownTimeAfterWarmup;
    }
}
