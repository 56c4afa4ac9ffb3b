/*
 * Aggregates tracked metric events in memory, keyed by MetricsMeta, so repeated events with the
 * same measurement and tags collapse into one entry holding a count plus duration total, minimum
 * and maximum. The string, tag-array and dictionary overloads only build a MetricsMeta and pass it
 * to one of the two core Track methods, one counting and one timed. Both core methods use
 * GetExistingOrCreateReport, which either hands back the stored aggregate or inserts a new one
 * that already counts the first event. Flush takes the accumulated entries out as MetricsReport
 * objects and starts a new aggregation window.
 */
using System.Collections.Generic;
using Apocalypse.NetClient.Api.Metrics;

namespace Apocalypse.NetClient.Metrics
{
    public class AggregatedMetricsCollector : IMetricsCollector
    {
        private readonly Dictionary<MetricsMeta, MetricsAggregatedValue> _data;

        public AggregatedMetricsCollector()
        {
            _data = new Dictionary<MetricsMeta, MetricsAggregatedValue>();
        }

        public MetricsContext Start()
        {
            return MetricsContext.New();
        }

        public void Track(MetricsMeta meta)
        {
            // A new entry made here starts with min at long.MaxValue and max at long.MinValue, so
            // a later timed event on the same meta replaces both bounds with its own duration.
            if (GetExistingOrCreateReport(meta, 0, long.MaxValue, long.MinValue, out var existing))
            {
                existing.Count++;
            }
        }

        public void Track(string measurement)
        {
            var meta = new MetricsMeta(measurement);
            Track(meta);
        }

        public void Track(string measurement, string[] tagKeys, string[] tagValues)
        {
            var meta = new MetricsMeta(measurement, tagKeys, tagValues);
            Track(meta);
        }

        public void Track(string measurement, Dictionary<string, string> tags)
        {
            // The helper splits the tags into parallel key and value arrays for the array
            // overload.
            Data.Collections.DictionaryToPairArrays(tags, out var keys, out var values);
            Track(measurement, keys, values);
        }

        public void Track(MetricsContext context, MetricsMeta meta)
        {
            var duration = context.GetDurationMicro();
            // A new entry already holds this duration as total, min and max with Count 1, so the
            // updates below run only for an existing entry. For example, with min 40 and max 90, a
            // duration of 120 adds 120 to the total and raises max to 120.
            if (GetExistingOrCreateReport(meta, duration, duration, duration, out var existing))
            {
                existing.Count++;
                existing.DurationTotal += duration;
                if (duration < existing.DurationMin)
                {
                    existing.DurationMin = duration;
                }

                if (duration > existing.DurationMax)
                {
                    existing.DurationMax = duration;
                }
            }
        }

        public void Track(MetricsContext context, string measurement)
        {
            var meta = new MetricsMeta(measurement);
            Track(context, meta);
        }

        public void Track(MetricsContext context, string measurement, string[] tagKeys, string[] tagValues)
        {
            var meta = new MetricsMeta(measurement, tagKeys, tagValues);
            Track(context, meta);
        }

        public void Track(MetricsContext context, string measurement, Dictionary<string, string> tags)
        {
            Data.Collections.DictionaryToPairArrays(tags, out var keys, out var values);
            Track(context, measurement, keys, values);
        }

        public List<MetricsReport> Flush()
        {
            // Copying before Clear means the reports below are built from the snapshot, and any
            // Track after this point starts a fresh entry.
            var data = new Dictionary<MetricsMeta, MetricsAggregatedValue>(_data);
            _data.Clear();

            var retCount = data.Count;
            var retVal = new List<MetricsReport>(retCount);
            foreach (var tag in data)
            {
                retVal.Add(new MetricsReport
                {
                    Descriptor = tag.Key.ToMetricsDescriptor(),
                    Value = tag.Value
                });
            }

            return retVal;
        }

        /// <summary>
        /// Returns true when meta already has an entry that the caller must update. Returns false
        /// after inserting an entry with Count 1 and the given durations, so the caller must not
        /// count that event again.
        /// </summary>
        private bool GetExistingOrCreateReport(MetricsMeta meta, long durationTotal, long durationMin, long durationMax, out MetricsAggregatedValue aggregatedValue)
        {
            if (_data.TryGetValue(meta, out aggregatedValue))
            {
                return true;
            }

            aggregatedValue = new MetricsAggregatedValue
            {
                Count = 1,
                DurationTotal = durationTotal,
                DurationMin = durationMin,
                DurationMax = durationMax,
            };

            _data[meta] = aggregatedValue;
            return false;
        }
    }
}
