/*
 * Carries a skill's settings and runtime values between peers as a protobuf-net message built on
 * SerializableModelData. Each property is bound to a fixed field number. SkillToTransform nests
 * another SkillTransportData of the same shape, so one message can hold a chain of skills.
 * ToString flattens the message into a single log line.
 */
using System;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Utils;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
  [Serializable]
  [ProtoContract]
  public class SkillTransportData : SerializableModelData
  {
    [ProtoMember(1)]
    public string SourceEventId { get; set; }

    [ProtoMember(2)]
    public string TargetEventId { get; set; }

    [ProtoMember(3)]
    public int AreaOfEffect { get; set; }

    [ProtoMember(4)]
    public float CastRadius { get; set; }

    [ProtoMember(5)]
    public float EffectRadius { get; set; }

    [ProtoMember(6)]
    public float CastTimeMinutes { get; set; }

    [ProtoMember(7)]
    public float CooldownMinutes { get; set; }

    /// <summary>
    /// Mask is sent as a plain int, and its bits are read by code that consumes this message.
    /// </summary>
    [ProtoMember(8)]
    public int Mask { get; set; }

    [ProtoMember(9)]
    public string[] Effects { get; set; }

    /// <summary>
    /// protobuf-net writes this as a nested message and leaves the field out when it is null. The
    /// nested object has its own SkillToTransform, so the chain can go further down.
    /// </summary>
    [ProtoMember(10)]
    public SkillTransportData SkillToTransform { get; set; }

    [ProtoMember(11)]
    public ActivateTriggers ActivateTriggers { get; set; }

    [ProtoMember(12)]
    public int NextTimeToUse { get; set; }

    [ProtoMember(13)]
    public bool UnitCanApplyWhenRunning { get; set; }

    [ProtoMember(14)]
    public float StartCooldown { get; set; }

    [ProtoMember(15)]
    public float EffectDelay { get; set; }

    [ProtoMember(16)]
    public bool IsToFindFreeNodeForTargetPosition { get; set; }

    /// <summary>
    /// Builds one log line from the base text followed by properties in alphabetical order of name.
    /// Effects goes through Formatter.ToString because interpolating a string[] directly prints
    /// only its type name. A null SkillToTransform interpolates as an empty string, while a set one
    /// recurses into its own ToString.
    /// </summary>
    public override string ToString()
    {
      return
      $"{base.ToString()}, " +
      $"ActivateTriggers: {ActivateTriggers}, " +
      $"AreaOfEffect: {AreaOfEffect}, " +
      $"CastRadius: {CastRadius}, " +
      $"CastTimeSeconds: {CastTimeMinutes}, " +
      $"ConfigCooldownSeconds: {CooldownMinutes}, " +
      $"EffectRadius: {EffectRadius}, " +
      $"Effects: {Formatter.ToString<string>(Effects)}, " +
      $"Mask: {Mask}, " +
      $"NextTimeToUse: {NextTimeToUse}, " +
      $"SkillToTransform: {SkillToTransform}, " +
      $"SourceEventId: {SourceEventId}, " +
      $"TargetEventId: {TargetEventId}, " +
      $"UnitCanApplyWhenRunning: {UnitCanApplyWhenRunning}";
    }
  }
}
