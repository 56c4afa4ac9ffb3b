/*
 * Abstract base for system-level messages, itself an ATransportObject at include tag 106; its
 * ProtoInclude tags 100 to 103 map four subclasses so the concrete type survives a protobuf round
 * trip.
 */
using System;
using Apocalypse.NetClient.Network;

namespace Apocalypse.NetClient.Models.System
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    [ProtoBuf.ProtoInclude(100, typeof(HeartbeatMessage))]
    [ProtoBuf.ProtoInclude(101, typeof(PingMessage))]
    [ProtoBuf.ProtoInclude(102, typeof(PongMessage))]
    [ProtoBuf.ProtoInclude(103, typeof(SystemMessageWrapper))]
    public abstract class ASystemMessage : ATransportObject
    {
    }
}
