/*
 * Tracks the configured leaderboard id and adds points to the local player's Google Play
 * leaderboard score. The id arrives through ConfigLoadedSignal: the constructor subscribes to it
 * and Dispose unsubscribes. Until the id arrives, GetLeaderboardId returns a fixed fallback
 * string. ReportScore creates the leaderboard object on first use and loads its scores. The load
 * callback adds the given points to localUserScore and reports the new total, so points build up
 * across calls instead of replacing the previous score.
 */
using System;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Reports;
using Apocalypse.Signals;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Apocalypse.Services
{
    public class LeaderboardController : IDisposable
    {
        private readonly IPlayerIdentifier _playerIdentifier;
        private readonly ConfigLoadedSignal _configLoadedSignal;
        private readonly IBusinessEventReporter _businessEventReporter;

        private ILeaderboard _leaderboard;
        private string _leaderboardId;

        public LeaderboardController(IPlayerIdentifier playerIdentifier, ConfigLoadedSignal configLoadedSignal,
            IBusinessEventReporter businessEventReporter)
        {
            _playerIdentifier = playerIdentifier;
            _configLoadedSignal = configLoadedSignal;
            _businessEventReporter = businessEventReporter;
            _configLoadedSignal.Event += OnConfigLoaded;
        }

        public void Dispose()
        {
            _configLoadedSignal.Event -= OnConfigLoaded;
        }

        private void OnConfigLoaded(ConfigLoadedSignal.Data data)
        {
            // Only a GameSettings config with a non-empty id replaces the stored id. Any other
            // config type, or an empty id, keeps the previous value.
            if (data.Config is GameSettings settings && !string.IsNullOrEmpty(settings.LeaderboardId))
            {
                _leaderboardId = settings.LeaderboardId;
            }
        }

        public string GetLeaderboardId()
        {
            return _leaderboardId ?? "YOUR_LEADERBOARD_ID";
        }

        public void ShowLeaderboard()
        {
            _businessEventReporter.ReportEvent("Click Leaderboard");
            Social.ShowLeaderboardUI();
        }

        /// <summary>
        /// The leaderboard id is copied when the object is first created, so a config that loads
        /// later does not change it. Loading is skipped entirely when the stored profile has no
        /// GooglePlayToken.
        /// </summary>
        public void ReportScore(int score)
        {
            if (_leaderboard == null)
            {
                _leaderboard = Social.CreateLeaderboard();
                _leaderboard.id = GetLeaderboardId();
            }

            if (_playerIdentifier.IsGooglePlayAvailable)
            {
                _leaderboard.LoadScores(x => OnLoadScores(x, score));
            }
        }

        private void OnLoadScores(bool isSucessful, int score)
        {
            if (!isSucessful)
            {
                GameLog.Write(GameLog.Category.Social, "OnLoadScores: " + isSucessful);
                return;
            }
            GameLog.Write(GameLog.Category.Social, "OnLoadScores: " + isSucessful + ". Score: " + ToSting(_leaderboard.localUserScore));

            var userScore = _leaderboard.localUserScore;
            userScore.leaderboardID = _leaderboard.id;

            // For example, a stored value of 120 and a score of 30 give 150, which is written back
            // and reported.
            var currentScore = userScore.value;
            var resultScore = currentScore + score;

            userScore.value = resultScore;

            GameLog.Write(GameLog.Category.Social, "Player score: " + userScore.value + " / " + resultScore + " was: " + currentScore);

            userScore.ReportScore(OnScoreReported);
        }

        private void OnScoreReported(bool isSuccessful)
        {
            GameLog.Write(GameLog.Category.Social, "Is score reported sucessful - " + isSuccessful);
        }

        /// <summary>
        /// Formats every IScore field into one string for the log.
        /// </summary>
        private string ToSting(IScore score)
        {
            return $"date: {score.date}, formattedValue: {score.formattedValue}, leaderboardID: {score.leaderboardID}, rank: {score.rank}, userID: {score.userID}, value: {score.value}";
        }
    }
}
