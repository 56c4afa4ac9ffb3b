/*
 * A skill effect's entity mask, effect type, three generic values, totem duration, follow-up
 * effects and buff property, with tag 100 for the buff property.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class SkillEffectConfig : AConfig
    {
        [ProtoMember(1)] public EntityMask Mask;
        [ProtoMember(2)] public EffectType Type;
        [ProtoMember(3)] public float Value1;
        [ProtoMember(4)] public float Value2;
        [ProtoMember(5)] public float Value3;
        [ProtoMember(10)] public float TotemDuration;
        [ProtoMember(11)] public string[] PostEffects;
        [ProtoMember(100)] public BuffPropertyType BuffPropertyType;
    }
}
