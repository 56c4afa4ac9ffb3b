/*
 * Skill settings for casting, cooldown, effects, events and targeting. Tags 11, 18 and 19 are
 * absent. ActivateTriggers is the same type that seeds an ActivatableMechanism's countdowns. Time
 * fields use different units, as their names show, such as minutes for cast time and cooldown.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class SkillConfig : AConfig
    {
        [ProtoMember(1)] public AreaOfEffect AreaOfEffect;
        [ProtoMember(2)] public float CastRadius;
        [ProtoMember(3)] public float CastTimeMinutes;
        [ProtoMember(4)] public float CooldownMinutes;
        [ProtoMember(5)] public string[] EffectIds;
        [ProtoMember(6)] public float EffectRadius;
        [ProtoMember(7)] public VisionFlags Mask;
        [ProtoMember(8)] public string SourceEventId;
        [ProtoMember(9)] public string TargetEventId;
        [ProtoMember(10)] public SkillType Type;
        [ProtoMember(12)] public ActivateTriggers ActivateTriggers;
        [ProtoMember(13)] public string TransitionToSkill;
        [ProtoMember(14)] public bool UnitCanApplyWhenRunning;
        [ProtoMember(15)] public float StartCooldown;
        [ProtoMember(16)] public float EffectDelay;
        [ProtoMember(17)] public bool IsToFindFreeNodeForTargetPosition;
        [ProtoMember(20)] public bool IsAutomaticTargetting;
    }
}
