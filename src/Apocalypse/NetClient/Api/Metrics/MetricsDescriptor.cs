/*
 * Identifies a metric by name and a string-to-string tag map; the map starts empty, so tags can be
 * added without a null check.
 */
namespace Apocalypse.NetClient.Api.Metrics
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract]
    public class MetricsDescriptor : AMetricsMessage
    {
        [ProtoMember(1)]
        public string MetricsName;
        [ProtoMember(2)]
        public Dictionary<string, string> MetricsTags = new Dictionary<string, string>();

        public override string ToString() => 
            $"Name: {MetricsName}, Tags: {MetricsTags}";
    }
}
