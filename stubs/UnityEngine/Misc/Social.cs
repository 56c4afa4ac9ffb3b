// Stand-in for the Unity engine: Social and the UnityEngine.SocialPlatforms interfaces; the platform stand-in sets Social.Active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }

        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool underage { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; set; }

        long value { get; set; }

        DateTime date { get; }

        string formattedValue { get; }

        string userID { get; }

        int rank { get; }

        void ReportScore(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }

        IScore localUserScore { get; }

        void LoadScores(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }

        double percentCompleted { get; set; }

        bool completed { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        ILeaderboard CreateLeaderboard();

        IAchievement CreateAchievement();

        void LoadAchievements(Action<IAchievement[]> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ShowAchievementsUI();

        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    // Hands every call on to Social.Active, which the platform stand-in sets when it is activated.
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser => Active.localUser;

        public static ILeaderboard CreateLeaderboard()
        {
            return Active.CreateLeaderboard();
        }

        public static IAchievement CreateAchievement()
        {
            return Active.CreateAchievement();
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
