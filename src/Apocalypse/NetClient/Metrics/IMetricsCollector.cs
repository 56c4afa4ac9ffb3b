/*
 * Declares a metrics recorder: Start opens a MetricsContext, and Track records a measurement on
 * its own, from MetricsMeta, or with tags given either as separate key and value arrays or as a
 * dictionary; every form can be used with or without a context.
 */
using System.Collections.Generic;

namespace Apocalypse.NetClient.Metrics
{
    public interface IMetricsCollector
    {
        MetricsContext Start();

        void Track(MetricsMeta meta);

        void Track(string measurement);

        void Track(string measurement, string[] tagKeys, string[] tagValues);

        void Track(string measurement, Dictionary<string, string> tags);

        void Track(MetricsContext context, MetricsMeta meta);

        void Track(MetricsContext context, string measurement);

        void Track(MetricsContext context, string measurement, string[] tagKeys, string[] tagValues);

        void Track(MetricsContext context, string measurement, Dictionary<string, string> tags);
    }
}
