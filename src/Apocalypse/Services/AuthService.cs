/*
 * Handles player sign-in. On Android it activates Google Play Games and signs in the local social
 * user; on other platforms it only checks the stored profile. Both a failed Play sign-in and the
 * non-Android path go to CheckUsername, which either marks the service authenticated or sets
 * IsNewRegistrationRequested. The server reply to a profile update is not applied in its callback:
 * the callback stores a delegate in _profileResolvedAction, and ProfiledTick runs it on a later
 * tick. Callers learn the outcome by polling IsAuthenticated and IsNewRegistrationRequested, not
 * through events.
 */
using System;
using Apocalypse.Bootstrap;
using Apocalypse.NetClient.Api.Player;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Network;
using Apocalypse.Reports;
using Apocalypse.Services.Network;
using Apocalypse.Signals;
using Apocalypse.TempCode;
using Apocalypse.Utils;
using GooglePlayGames;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services
{
    public class AuthService : ProfiledTickable
    {
        /// <summary>
        /// Timeout passed to every PlayerApi.UpdatePlayerProfile call made from this class.
        /// </summary>
        private const int ApiCallTimeout = 3000;
        
        private readonly GooglePlayServiceInitializer _googlePlayServiceInitializer;
        private readonly IPlayerIdentifier _playerIdentifierStorage;
        private readonly GameLogForPlayer _logForPlayer;
        private readonly ServerConnector _serverConnector;
        private readonly LeaderboardController _leaderboardController;

        /// <summary>
        /// Written by the network callback and run by ProfiledTick. It holds only the latest
        /// pending completion, so a second reply that arrives before the next tick replaces the
        /// first.
        /// </summary>
        private Action _profileResolvedAction;

        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// Only RequestNewUsername sets this, and nothing in this class sets it back to false.
        /// </summary>
        public bool IsNewRegistrationRequested { get; private set; }

        public AuthService(
            GooglePlayServiceInitializer googlePlayServiceInitializer,
            IPlayerIdentifier playerIdentifierStorage,
            GameLogForPlayer logForPlayer,
            ServerConnector serverConnector,
            LeaderboardController leaderboardController)
        {
            _googlePlayServiceInitializer = googlePlayServiceInitializer;
            _playerIdentifierStorage = playerIdentifierStorage;
            _logForPlayer = logForPlayer;
            _serverConnector = serverConnector;
            _leaderboardController = leaderboardController;
        }

        public void Authenticate()
        {
            GameLog.Write(GameLog.Category.Social, "Authentication started");
            if (Application.platform != RuntimePlatform.Android)
            {
                CheckUsername();
                return;
            }

            // Activation must come before Social.localUser is used, because it installs Play Games
            // as Social.Active. The leaderboard id is the configured one if the config has loaded
            // by now, and the fallback id if it has not.
            _googlePlayServiceInitializer.Initialize(_leaderboardController.GetLeaderboardId());
            GameLog.Write(GameLog.Category.Social, "Social.Active: " + Social.Active);
            GameLog.Write(GameLog.Category.Social, "Social.localUser: " + Social.localUser);
            Social.localUser.Authenticate(OnAuthenticated);
        }

        /// <summary>
        /// Each call adds one to the event on Android and does nothing on any other platform.
        /// </summary>
        public void ReportEvent(string eventId)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                _googlePlayServiceInitializer.ReportEvent(eventId, 1);
            }
        }

        /// <summary>
        /// A failed sign-in still leads on through CheckUsername, so the game can go on with the
        /// stored profile or a newly chosen name. A successful one sends the Play user name, with
        /// the Play user id as GooglePlayToken. authReport is only logged once the server replies.
        /// </summary>
        private void OnAuthenticated(bool isSucessful)
        {
            if (!isSucessful)
            {
                _logForPlayer.Write("Authentication failed");
                GameLog.Error("Authentication failed");
                CheckUsername();
                return;
            }

            GameLog.Write(GameLog.Category.Social, "Authentication successful. ");

            var authReport = "Username: " + Social.localUser.userName +
                             "\nUser ID: " + Social.localUser.id +
                             "\nIsUnderage: " + Social.localUser.underage +
                             "\nSum: " + Social.localUser;

            var playerProfile = new PlayerProfile {Name = Social.localUser.userName, GooglePlayToken = Social.localUser.id};
            UpdatePlayerProfile(playerProfile, authReport);
        }

        /// <summary>
        /// If TempPlayerUtils.IsRenameRequired returns true for the stored profile, IsAuthenticated
        /// stays false and a registration is flagged instead.
        /// </summary>
        private void CheckUsername()
        {
            if (TempPlayerUtils.IsRenameRequired(_playerIdentifierStorage.Profile))
            {
                RequestNewUsername();
            }
            else
            {
                IsAuthenticated = true;
            }
        }

        private void RequestNewUsername()
        {
            GameLog.Write(GameLog.Category.Social, "Request for new user name");
            IsNewRegistrationRequested = true;
        }

        /// <summary>
        /// The profile sent carries only the name, so every other field keeps its default. The
        /// profile in the server reply then replaces the stored one.
        /// </summary>
        public void RegisterNewUsername(string name)
        {
            UpdatePlayerProfile(new PlayerProfile() {Name = name}, "new user: " + name);
        }

        private void UpdatePlayerProfile(PlayerProfile profile, string logInfo)
        {
            // The error handler only logs the message. After a failure or timeout, IsAuthenticated
            // stays false and nothing here retries.
            PlayerApi.UpdatePlayerProfile(_serverConnector.Client, profile,
                delegate(PlayerProfileResponse response)
                {
                    // Player profile response will be returned using callback, but callback called not from unity thread 
                    // Use delayed action
                    _profileResolvedAction = delegate
                    {
                        // A reply with a null profile still completes authentication and keeps the
                        // profile that was already stored.
                        if (response.PlayerProfile != null)
                        {
                            _playerIdentifierStorage.Update(response.PlayerProfile);
                        }

                        IsAuthenticated = true;
                        GameLog.Write(GameLog.Category.Social, logInfo);
                    };
                }, exception => GameLog.Error(exception.Message), ApiCallTimeout);
        }

        /// <summary>
        /// Once the delegate has set IsAuthenticated, this guard stops it from running again, even
        /// though the field is never cleared.
        /// </summary>
        protected override void ProfiledTick()
        {
            if (!IsAuthenticated && _profileResolvedAction != null)
            {
                _profileResolvedAction();
            }
        }
    }
}
