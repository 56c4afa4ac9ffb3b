/*
 * Declares reporting of integer technical counters per game mode and of time spent in activities.
 */
namespace Apocalypse
{
    public interface ITechnicalMetricSender
    {
        void SendTechnicalMetric(string gameMode, string counter, int value);

        void SendActivityTime(string activity, int time);
    }
}
