/*
 * Wraps the Play Games plugin: it activates the plugin as Unity's social platform, with debug
 * logging and a default leaderboard for the UI, and it increments events.
 */
using GooglePlayGames;

public class GooglePlayServiceInitializer
{
    public void Initialize(string leaderboardId)
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.SetDefaultLeaderboardForUI(leaderboardId);
    }

    /// <summary>
    /// counter is the amount added to the event; AuthService always passes 1.
    /// </summary>
    public void ReportEvent(string eventId, uint counter)
    {
        PlayGamesPlatform.Instance.Events.IncrementEvent(eventId, counter);
    }
}
