using Apocalypse.NetClient.Network;

namespace Apocalypse.NetClient.Api.Metrics {
    /// <summary>
    /// Methods used to send client metrics to the Apocalypse service.
    /// </summary>
    public class MetricsApi : GeneralApi
    {
        private MetricsApi() { }

        /// <summary>
        /// Send Metrics Data to Server
        /// </summary>
        /// <param name="commClient"></param>
        public static void SendMetrics(ICommClient commClient, MetricsData metrics)
        {
            // AtMostOnce means a lost metrics message is not redelivered. No reply is tracked.
            var responseChannel = Channels.GetCallingPlayerChannel(Channels.ServerMetricsChannel, commClient.PlayerId);
            commClient.Send(
                new CommChannel(responseChannel, QosLevel.AtMostOnce),
                metrics
            );
        }
    }
}
