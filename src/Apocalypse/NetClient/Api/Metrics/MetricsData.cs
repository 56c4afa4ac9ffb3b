/*
 * A batch of metric reports plus tags for the whole batch; both collections start empty, so a
 * batch with no entries deserializes as empty collections rather than null.
 */
namespace Apocalypse.NetClient.Api.Metrics
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract]
    public class MetricsData : AMetricsMessage
    {
        [ProtoMember(1)]
        public List<MetricsReport> Reports = new List<MetricsReport>();
        [ProtoMember(2)]
        public Dictionary<string, string> GlobalTags = new Dictionary<string, string>();
    }
}
