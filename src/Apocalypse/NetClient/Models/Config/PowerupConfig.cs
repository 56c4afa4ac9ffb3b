/*
 * Powerup settings. Tag 9 is absent and BuffProperty uses tag 100; protobuf allows gaps, so
 * existing tags must keep their numbers.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class PowerupConfig : AConfig
    {
        [ProtoMember(1)] public string ActivateEventId;
        [ProtoMember(2)] public float Amount;
        [ProtoMember(3)] public float Duration;
        [ProtoMember(4)] public string Name;
        [ProtoMember(5)] public string RespawnEventId;
        [ProtoMember(6)] public float RespawnTimeout;
        [ProtoMember(7)] public PowerupType Type;
        [ProtoMember(8)] public float Weight;
        [ProtoMember(10)] public float DotEffectPeriod;
        [ProtoMember(100)] public BuffPropertyType BuffProperty;
    }
}
