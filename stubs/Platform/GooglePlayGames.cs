// Stand-in for Google Play Games: the platform as a signed-out device has it; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// The Social platform of Play Games; Activate makes it Social.Active. No one is ever signed in.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;
        private readonly PlayGamesLocalUser _localUser = new PlayGamesLocalUser();
        private readonly IEventsClient _events = new SignedOutEventsClient();
        private string _defaultLeaderboardId;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance => _instance ?? (_instance = new PlayGamesPlatform());

        public IEventsClient Events => _events;

        public ILocalUser localUser => _localUser;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId)
        {
            _defaultLeaderboardId = leaderboardId;
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new PlayGamesLeaderboard();
        }

        public IAchievement CreateAchievement()
        {
            return new PlayGamesAchievement();
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(new IAchievement[0]);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void ShowAchievementsUI()
        {
            Log("ShowAchievementsUI: not signed in");
        }

        public void ShowLeaderboardUI()
        {
            Log("ShowLeaderboardUI " + _defaultLeaderboardId + ": not signed in");
        }

        internal static void Log(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[Play Games] " + message);
            }
        }

        private class SignedOutEventsClient : IEventsClient
        {
            public void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback)
            {
                callback(ResponseStatus.NotAuthorized, new List<IEvent>());
            }

            public void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback)
            {
                callback(ResponseStatus.NotAuthorized, null);
            }

            public void IncrementEvent(string eventId, uint stepsToIncrement)
            {
                Log("IncrementEvent " + eventId + ": not signed in");
            }
        }
    }

    public class PlayGamesUserProfile : IUserProfile
    {
        /// <summary>
        /// avatarUrl is dropped here, whereas the plugin keeps it and uses it to load the player's
        /// image.
        /// </summary>
        internal PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
            userName = displayName;
            id = playerId;
        }

        public string userName { get; }

        public string id { get; }

        public override string ToString()
        {
            return $"[Player: '{userName}' (id {id})]";
        }
    }

    /// <summary>
    /// The device's user: signing in always fails, as on a device with no Play Games account.
    /// </summary>
    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        internal PlayGamesLocalUser() : base(string.Empty, string.Empty, string.Empty)
        {
        }

        public bool underage => false;

        public void Authenticate(Action<bool> callback)
        {
            PlayGamesPlatform.Log("Authenticate: no account on this device");
            callback(false);
        }
    }

    internal class PlayGamesLeaderboard : ILeaderboard
    {
        public string id { get; set; }

        public IScore localUserScore { get; } = new PlayGamesScore();

        public void LoadScores(Action<bool> callback)
        {
            callback(false);
        }
    }

    internal class PlayGamesScore : IScore
    {
        public string leaderboardID { get; set; }

        public long value { get; set; }

        /// <summary>
        /// date, userID and rank are fixed values in this stub. In the plugin they come from the
        /// score data loaded from the Play Games service.
        /// </summary>
        public DateTime date => DateTime.MinValue;

        public string formattedValue => value.ToString();

        public string userID => string.Empty;

        public int rank => 0;

        public void ReportScore(Action<bool> callback)
        {
            callback(false);
        }
    }

    internal class PlayGamesAchievement : IAchievement
    {
        public string id { get; set; }

        public double percentCompleted { get; set; }

        public bool completed => percentCompleted >= 100;
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success = 1,
        NotAuthorized = -3
    }

    public enum CommonStatusCodes
    {
        Success = 0
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public struct SavedGameMetadataUpdate
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    internal class PlatformConfiguration
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Status
    {
    }

    public interface PendingResult<R> where R : Result
    {
    }

    public interface GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        /// <summary>
        /// Both getters here return null, whereas the plugin's wrapper reads the values from the
        /// underlying Java result object.
        /// </summary>
        public Com.Google.Android.Gms.Common.Api.Status getStatus()
        {
            return null;
        }

        public PlayerStats getPlayerStats()
        {
            return null;
        }
    }
}
