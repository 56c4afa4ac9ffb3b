/*
 * Acts as a static facade over one shared aggregated metrics collector. Every entry point first
 * checks DebugData.DisableAggregatedMetrics. When it is set, Start returns a shared empty context,
 * Track calls do nothing and Flush returns a shared empty list. Otherwise callers start a context,
 * track measurements or metadata against it, and later flush the aggregated reports.
 */
using System;
using Apocalypse.NetClient.Api.Metrics;
using Apocalypse.NetClient.Metrics;
using Apocalypse.View.Entity;
using UnityEngine.Profiling;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace Apocalypse.Services.Metrics
{
    public static class SimpleProfiler
    {
        private static readonly AggregatedMetricsCollector Collector = new AggregatedMetricsCollector();
        /// <summary>
        /// Shared instance returned whenever metrics are disabled, so disabled calls allocate
        /// nothing.
        /// </summary>
        private static readonly MetricsContext EmptyMetricsContext = new MetricsContext();
        private static readonly System.Collections.Generic.List<MetricsReport> EmptyMetricsReports = new System.Collections.Generic.List<MetricsReport>();
        private const string ProfileMetricsLabel = "Metrics";

        public static MetricsContext Start()
        {
            if (DebugData.DisableAggregatedMetrics)
            {
                return EmptyMetricsContext;
            }

            MetricsContext context = Collector.Start();
            return context;
        }

        public static void Track(MetricsMeta meta)
        {
            if (DebugData.DisableAggregatedMetrics)
            {
                return;
            }

            Collector.Track(meta);
        }

        public static void Track(string measurement)
        {
            if (DebugData.DisableAggregatedMetrics)
            {
                return;
            }

            // A null measurement returns before reaching the collector, here and in the other
            // string overloads.
            if (measurement == null)
            {
                return;
            }

            Collector.Track(measurement);
        }

        public static void Track(string measurement, string[] tagKeys, string[] tagValues)
        {
            if (DebugData.DisableAggregatedMetrics)
            {
                return;
            }

            if (measurement == null)
            {
                return;
            }

            Collector.Track(measurement, tagKeys, tagValues);
        }

        public static void Track(MetricsContext context, MetricsMeta meta)
        {
            if (DebugData.DisableAggregatedMetrics)
            {
                return;
            }

            Collector.Track(context, meta);
        }

        public static void Track(MetricsContext context, string measurement)
        {
            if (DebugData.DisableAggregatedMetrics)
            {
                return;
            }

            if (measurement == null)
            {
                return;
            }

            Collector.Track(context, measurement);
        }

        public static void Track(MetricsContext context, string measurement, string[] tagKeys, string[] tagValues)
        {
            if (DebugData.DisableAggregatedMetrics)
            {
                return;
            }

            if (measurement == null)
            {
                return;
            }

            Collector.Track(context, measurement, tagKeys, tagValues);
        }

        /// <summary>
        /// Times the action between Start and Track. If the action throws, nothing is tracked and
        /// the exception propagates. The flag is read again after the action, so a disabled state
        /// at that point also skips tracking.
        /// </summary>
        public static void Track(Action action, string measurement)
        {
            MetricsContext context = Start();             
            
            action();              
            
            if (!DebugData.DisableAggregatedMetrics && measurement != null)
            {
                Collector.Track(context, measurement);
            }
        }

        /// <summary>
        /// Works like the string overload, except that no null check applies to meta.
        /// </summary>
        public static void Track(Action action, MetricsMeta meta)
        {
            MetricsContext context = Start();

            action();

            if (!DebugData.DisableAggregatedMetrics)
            {
                Collector.Track(context, meta);
            }
        }
                /// <summary>
                /// Returns a dot-prefixed label from the first of typeName, type or caller found in
                /// the metadata, checked in that order. Metadata with type "Grenade" and caller
                /// "Fire" gives ".Grenade". Metadata with none of these keys gives an empty string.
                /// </summary>
                private static string GetDescription(MetricsMeta meta)
                {
                    var dictionary = meta.ToDictionary();
                    if (dictionary.ContainsKey("typeName"))
                    {
                        return $".{dictionary["typeName"]}";
                    }
                    if (dictionary.ContainsKey("type"))
                    {
                        return $".{dictionary["type"]}";
                    }
                    if (dictionary.ContainsKey("caller"))
                    {
                        return $".{dictionary["caller"]}";
                    }
                    return string.Empty;
                }

        /// <summary>
        /// When metrics are disabled, the same empty list is returned every time, so callers must
        /// not add to it.
        /// </summary>
        public static System.Collections.Generic.List<MetricsReport> Flush()
        {
            if (DebugData.DisableAggregatedMetrics)
            {
                return EmptyMetricsReports;
            }

            System.Collections.Generic.List<MetricsReport> reports = Collector.Flush();
            return reports;
        }
    }
}
