/*
 * Base contract for metrics messages; MetricsDescriptor, MetricsAggregatedValue, MetricsReport and
 * MetricsData use subtype tags 100 to 0x67 (100–103).
 */
namespace Apocalypse.NetClient.Api.Metrics
{
    using System;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract, ProtoInclude(100, typeof(MetricsDescriptor)), ProtoInclude(0x65, typeof(MetricsAggregatedValue)), ProtoInclude(0x66, typeof(MetricsReport)), ProtoInclude(0x67, typeof(MetricsData))]
    public class AMetricsMessage : ATransportObject
    {
    }
}
