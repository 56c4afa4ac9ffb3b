/*
 * An event's duration and radius, read from protobuf by tag.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class EventConfig : AConfig
    {
        [ProtoMember(1)] public float Duration;
        [ProtoMember(2)] public float Radius;
    }
}
