/*
 * Carries a weapon's combat parameters and firing values as a protobuf-net message built on
 * SerializableModelData. Damage, ranges, clip and crit settings sit beside fields such as
 * LoadedClipSize, StartReloadWeaponTick and IsWarmedUp in one flat message. Timing is split
 * between int tick counts and float times. ToString flattens the whole message into one log line.
 */
using System;
using Apocalypse.NetClient.Network;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
  [Serializable]
  [ProtoContract]
  public class WeaponTransportData : SerializableModelData
  {
    /// <summary>
    /// These are event ids as plain strings. No lookup happens in this class.
    /// </summary>
    [ProtoMember(1)]
    public string OnReloadEventId { get; set; }

    [ProtoMember(2)]
    public string OnShootEventId { get; set; }

    /// <summary>
    /// Field numbers are wire identity and do not follow property order: AreaOfEffectParameter3 is
    /// 28, after Weight, while its siblings are 5 and 6. A new property must take a number not used
    /// here, and existing properties must keep theirs.
    /// </summary>
    [ProtoMember(4)]
    public int AreaOfEffect { get; set; }

    [ProtoMember(5)]
    public float AreaOfEffectParameter1 { get; set; }

    [ProtoMember(6)]
    public float AreaOfEffectParameter2 { get; set; }

    /// <summary>
    /// Chances use mixed types: AttackChance is an int, while CritChance and PushChance are floats.
    /// Changing a member's type also changes its protobuf encoding (varint versus fixed 32-bit), so
    /// peers must change together.
    /// </summary>
    [ProtoMember(7)]
    public int AttackChance { get; set; }

    /// <summary>
    /// Values named in ticks are ints, while WarmupTime and CooldownTimeAfterWarmup are floats.
    /// Code that combines the two kinds has to convert between them.
    /// </summary>
    [ProtoMember(8)]
    public int AttackCooldownTicks { get; set; }

    [ProtoMember(9)]
    public float AttackDistance { get; set; }

    [ProtoMember(10)]
    public float AttackMinDistance { get; set; }

    [ProtoMember(11)]
    public int AttackModifier { get; set; }

    [ProtoMember(12)]
    public int BulletCountInFireQueue { get; set; }

    [ProtoMember(13)]
    public int BulletDamageEntities { get; set; }

    [ProtoMember(14)]
    public int BulletFlyThroughEntities { get; set; }

    [ProtoMember(15)]
    public int BulletsShootedDuringFireQueue { get; set; }

    [ProtoMember(16)]
    public int ClipSize { get; set; }

    [ProtoMember(17)]
    public float CritChance { get; set; }

    [ProtoMember(18)]
    public float CritMultiplier { get; set; }

    [ProtoMember(19)]
    public float Damage { get; set; }

    [ProtoMember(20)]
    public int LoadedClipSize { get; set; }

    [ProtoMember(21)]
    public float PushChance { get; set; }

    [ProtoMember(22)]
    public float PushImpulse { get; set; }

    [ProtoMember(23)]
    public int ReloadTicks { get; set; }

    [ProtoMember(24)]
    public int StartReloadWeaponTick { get; set; }

    [ProtoMember(25)]
    public int StartWaitingAfterFireQueue { get; set; }

    [ProtoMember(26)]
    public int TicksBetweenFireQueues { get; set; }

    [ProtoMember(27)]
    public int Weight { get; set; }

    [ProtoMember(28)]
    public float AreaOfEffectParameter3 { get; set; }

    [ProtoMember(29)]
    public float WarmupTime { get; set; }

    [ProtoMember(30)]
    public float CooldownTimeAfterWarmup { get; set; }

    [ProtoMember(31)]
    public bool IsWarmedUp { get; set; }

    /// <summary>
    /// Prints every property after the base text in alphabetical order rather than field-number
    /// order, so AreaOfEffectParameter3 appears beside its siblings. A new property shows up in
    /// logs only if it is added here by hand.
    /// </summary>
    public override string ToString()
    {
      return
      $"{base.ToString()}, " +
      $"AreaOfEffect: {AreaOfEffect}, " +
      $"AreaOfEffectParameter1: {AreaOfEffectParameter1}, " +
      $"AreaOfEffectParameter2: {AreaOfEffectParameter2}, " +
      $"AreaOfEffectParameter3: {AreaOfEffectParameter3}, " +
      $"AttackChance: {AttackChance}, " +
      $"AttackCooldownTicks: {AttackCooldownTicks}, " +
      $"AttackDistance: {AttackDistance}, " +
      $"AttackMinDistance: {AttackMinDistance}, " +
      $"AttackModifier: {AttackModifier}, " +
      $"BulletCountInFireQueue: {BulletCountInFireQueue}, " +
      $"BulletDamageEntities: {BulletDamageEntities}, " +
      $"BulletFlyThroughEntities: {BulletFlyThroughEntities}, " +
      $"BulletsShootedDuringFireQueue: {BulletsShootedDuringFireQueue}, " +
      $"ClipSize: {ClipSize}, " +
      $"CooldownTimeAfterWarmup: {CooldownTimeAfterWarmup}, " +
      $"CritChance: {CritChance}, " +
      $"CritMultiplier: {CritMultiplier}, " +
      $"Damage: {Damage}, " +
      $"IsWarmedUp: {IsWarmedUp}, " +
      $"LoadedClipSize: {LoadedClipSize}, " +
      $"OnReloadEventId: {OnReloadEventId}, " +
      $"OnShootEventId: {OnShootEventId}, " +
      $"PushChance: {PushChance}, " +
      $"PushImpulse: {PushImpulse}, " +
      $"ReloadTicks: {ReloadTicks}, " +
      $"StartReloadWeaponTick: {StartReloadWeaponTick}, " +
      $"StartWaitingAfterFireQueue: {StartWaitingAfterFireQueue}, " +
      $"TicksBetweenFireQueues: {TicksBetweenFireQueues}, " +
      $"WarmupTime: {WarmupTime}, " +
      $"Weight: {Weight}";
    }
  }
}
