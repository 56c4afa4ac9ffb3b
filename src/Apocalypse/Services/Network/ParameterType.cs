/*
 * Protobuf-serializable enum of fourteen unit and weapon parameters, numbered by position from
 * Hitpoints at zero; EnergyMod stores one in its Parameter field, so reordering members changes
 * what stored values mean.
 */
using System;

namespace Apocalypse.Services.Network
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public enum ParameterType
    {
        Hitpoints,
        WeaponDamage,
        Shield,
        DamageReduction,
        Speed,
        WeaponReloadTicks,
        WeaponAttackRange,
        WeaponAttackCooldownTicks,
        WeaponClipSize,
        WeaponBulletCountInFireQueue,
        WeaponTimeoutBetweenFireQueues,
        WeaponCritChance,
        WeaponCritMultiplier,
        DodgeChance
    }
}
