using System.Diagnostics;

namespace Apocalypse.NetClient.Metrics
{
    /// <summary>
    /// The start of one timed measurement. A context made with the plain constructor never
    /// started and measures zero.
    /// </summary>
    public class MetricsContext
    {
        private readonly long _startTimestamp;

        public MetricsContext()
        {
        }

        private MetricsContext(long startTimestamp)
        {
            _startTimestamp = startTimestamp;
        }

        public static MetricsContext New()
        {
            return new MetricsContext(Stopwatch.GetTimestamp());
        }

        public long GetDurationMillis()
        {
            return GetDurationMicro() / 1000;
        }

        public long GetDurationMicro()
        {
            if (_startTimestamp == 0) return 0;
            return (Stopwatch.GetTimestamp() - _startTimestamp) * 1000000 / Stopwatch.Frequency;
        }
    }
}
