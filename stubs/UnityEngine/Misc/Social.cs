// Stand-in for the Unity engine: Social and the UnityEngine.SocialPlatforms interfaces with the engine's signed-out local platform; the platform stand-in sets Social.Active.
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

    /// <summary>
    /// The engine's own platform where no other is active: nobody signs in, its UIs show nothing.
    /// </summary>
    public class Local : ISocialPlatform
    {
        private class User : ILocalUser
        {
            public string userName => "";

            public string id => "";

            public bool underage => false;

            /// <summary>
            /// Always reports failure and leaves nobody signed in, whereas Unity's own Local
            /// platform signs in a simulated local user and reports success.
            /// </summary>
            public void Authenticate(Action<bool> callback) => callback(false);
        }

        private class Board : ILeaderboard
        {
            public string id { get; set; }

            public IScore localUserScore => null;

            public void LoadScores(Action<bool> callback) => callback(false);
        }

        private class Achievement : IAchievement
        {
            public string id { get; set; }

            public double percentCompleted { get; set; }

            public bool completed => false;
        }

        public ILocalUser localUser { get; } = new User();

        public ILeaderboard CreateLeaderboard() => new Board();

        public IAchievement CreateAchievement() => new Achievement();

        public void LoadAchievements(Action<IAchievement[]> callback) => callback(new IAchievement[0]);

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);

        /// <summary>
        /// Does nothing, not even the log line that Unity's Local platform writes to say this UI is
        /// not implemented; the same holds for ShowLeaderboardUI below.
        /// </summary>
        public void ShowAchievementsUI()
        {
        }

        public void ShowLeaderboardUI()
        {
        }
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
        private static ISocialPlatform _active;

        // Until a platform is activated the engine's own local one answers: nobody is signed in.
        public static ISocialPlatform Active { get => _active ?? (_active = new Local()); set => _active = value; }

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
