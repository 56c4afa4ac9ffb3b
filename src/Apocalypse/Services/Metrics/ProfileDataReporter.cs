/*
 * Queues metrics reports and sends them to the server in batches through MetricsApi, attaching
 * version and device tags to every payload. Zenject calls Inject to supply the ServerConnector and
 * fill the global tags. Awake then optionally schedules the flush timer and assigns OnUpdate to
 * the inherited Update member. SendMetricsToServer stamps a scene tag and appends reports to the
 * queue that OnUpdate drains. Helper methods print a capped log of reports and return them sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Apocalypse.NetClient;
using Apocalypse.Services.Network;
using Apocalypse.Settings;
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.Services.Metrics
{

    public class ProfileDataReporter : ProfiledMonoBehaviour, IProfileDataReporter
    {
        /// <summary>
        /// Seconds between FlushTimer calls; zero or less disables the timer.
        /// </summary>
        [SerializeField]
        protected int FlushIntervalSeconds;

        private ServerConnector _serverConnector;
        private bool _isTechincalDebugMode;
        /// <summary>
        /// Reports waiting for upload, appended by SendMetricsToServer and removed from the front
        /// by OnUpdate.
        /// </summary>
        private readonly List<NetClient.Api.Metrics.MetricsReport> _reportsToSend = new List<NetClient.Api.Metrics.MetricsReport>();

        /// <summary>
        /// Global tags sent with every payload. They are filled in Inject, so Inject must run
        /// before the first send.
        /// </summary>
        private readonly Dictionary<string, string> _currentTags = new Dictionary<string, string>();

        [SerializeField]
        protected int ReportsInBatch = 32;
        [SerializeField]
        protected int MaxItemsInLog = 50;

        [Zenject.Inject]
        public void Inject(ServerConnector serverConnector, IPlayerSettings playerSettings) {
            _serverConnector = serverConnector;
            _isTechincalDebugMode = playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);

            _currentTags["version"] = Application.version;
            _currentTags["deviceModel"] = SystemInfo.deviceModel;
            _currentTags["deviceName"] = SystemInfo.deviceName;
        }

        public void Awake()
        {
            if (FlushIntervalSeconds > 0)
            {
                // InvokeRepeating finds the method by name, so renaming FlushTimer stops the timer
                // without any error. The first call comes after 5 seconds.
                InvokeRepeating("FlushTimer", 5f, FlushIntervalSeconds);
            }

            Update = OnUpdate;
        }

        public void FlushTimer()
        {
            FlushData(null);
        }

        public void FlushData(string sceneName)
        {
        }

        private void OnUpdate() {
            // Nothing is sent until the connector has a client; reports stay queued until then.
            if (_serverConnector.Client == null || _reportsToSend.Count == 0) {
                return;
            }

            // At most ReportsInBatch reports leave the queue per call, e.g. 70 queued with a batch
            // size of 32 are removed as 32, 32 and 6 over three calls.
            int reportsInPayloadCount = Math.Min(_reportsToSend.Count, ReportsInBatch);
            var metricReports = _reportsToSend.Take(reportsInPayloadCount);
            _reportsToSend.RemoveRange(0, reportsInPayloadCount);

            NetClient.Api.Metrics.MetricsApi.SendMetrics(_serverConnector.Client, new NetClient.Api.Metrics.MetricsData
            {
                Reports = metricReports.ToList(),
                GlobalTags = _currentTags
            });
        }

        private void SendMetricsToServer(ICollection<NetClient.Api.Metrics.MetricsReport> metrics, string sceneName)
        {
            Debug.Log("Sending metrics payload | Size: " + metrics.Count + " | Scene: " + sceneName);

            // With a null or empty scene name the reports are queued without a scene tag. Reports
            // whose tag dictionary is null are also left untagged.
            if (!string.IsNullOrEmpty(sceneName))
            {
                foreach (NetClient.Api.Metrics.MetricsReport metricsReport in metrics)
                {
                    if (metricsReport.Descriptor.MetricsTags != null) {
                        metricsReport.Descriptor.MetricsTags["scene"] = sceneName;
                    }
                }
            }

            _reportsToSend.AddRange(metrics);


        }

        private void PrintMetricsLog(IEnumerable<NetClient.Api.Metrics.MetricsReport> metrics)
        {
            var sb = new StringBuilder("<<<<<<<<<<<<<<<<<<<<<<<<<< Profiler data start >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> | Top ")
                .Append(MaxItemsInLog).Append("\n");

            // Only the first MaxItemsInLog reports are printed; with zero or less, none are.
            int i = MaxItemsInLog;
            foreach (NetClient.Api.Metrics.MetricsReport metricsReport in metrics)
            {
                if (i < 1)
                {
                    break;
                }

                sb.Append("Prof | ").Append(metricsReport.Descriptor.MetricsName);
                AppendReportTags(sb, metricsReport.Descriptor.MetricsTags);
                sb.Append(" ").Append(metricsReport.Value).Append("\n");
                i--;
            }

            sb.Append("<<<<<<<<<<<<<<<<<<<<<<<<<< Profiler data end >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            Debug.Log(sb.ToString());
        }

        private static void AppendReportTags(StringBuilder stringBuilder, Dictionary<string, string> metricsTags)
        {
            if (metricsTags == null)
            {
                return;
            }

            // Output has the form "[k1=v1,k2=v2,]", with a comma after every pair.
            stringBuilder.Append("[");
            foreach (KeyValuePair<string, string> pair in metricsTags)
            {
                stringBuilder.Append(pair.Key).Append("=").Append(pair.Value).Append(",");
            }
            stringBuilder.Append("]");
        }

        private static IEnumerable<NetClient.Api.Metrics.MetricsReport> FlattenAndSortMetrics(IEnumerable<NetClient.Api.Metrics.MetricsReport> metrics)
        {
            NetClient.Api.Metrics.MetricsReport[] metricsArray = metrics.ToArray();
            // Array.Sort uses MetricsReport's own comparison and throws InvalidOperationException
            // if there is none. The input is copied to an array first, so the source sequence is
            // not reordered.
            Array.Sort(metricsArray);

            return metricsArray;
        }
    }
}
