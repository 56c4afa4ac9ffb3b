/*
 * Aggregated timings for one metric: a count with total, minimum and maximum durations, ordered by
 * total and printed with each duration divided by 1000.
 */
namespace Apocalypse.NetClient.Api.Metrics
{
    using System;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class MetricsAggregatedValue : AMetricsMessage, IComparable<MetricsAggregatedValue>
    {
        [ProtoMember(1)]
        public int Count;
        [ProtoMember(2)]
        public long DurationTotal;
        [ProtoMember(3)]
        public long DurationMin;
        [ProtoMember(4)]
        public long DurationMax;

        /// <summary>
        /// The comparison is negated, so sorting puts the largest DurationTotal first: totals 5 and
        /// 9 sort as 9, 5. other must be non-null because its field is read directly.
        /// </summary>
        public int CompareTo(MetricsAggregatedValue other) => 
            -this.DurationTotal.CompareTo(other.DurationTotal);

        /// <summary>
        /// Integer division truncates, so a DurationTotal of 2500 prints as DT: 2.
        /// </summary>
        public override string ToString() => 
            $"C: {this.Count}, DT: {this.DurationTotal / 0x3e8L}, DMin: {(this.DurationMin / 0x3e8L)}, DMax: {(this.DurationMax / 0x3e8L)}";
    }
}
