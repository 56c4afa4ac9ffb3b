/*
 * Pairs a metric descriptor with its aggregated value; reports compare by value, so sorting a list
 * orders them by descending total duration.
 */
namespace Apocalypse.NetClient.Api.Metrics
{
    using System;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class MetricsReport : AMetricsMessage, IComparable<MetricsReport>
    {
        [ProtoMember(1)]
        public MetricsDescriptor Descriptor;
        [ProtoMember(2)]
        public MetricsAggregatedValue Value;

        /// <summary>
        /// Both reports need a non-null Value, because the comparison reaches other.Value's fields.
        /// </summary>
        public int CompareTo(MetricsReport other) => 
            this.Value.CompareTo(other.Value);
    }
}
