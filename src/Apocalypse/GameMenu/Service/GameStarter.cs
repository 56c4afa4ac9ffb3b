/*
 * Turns a start request from the menu into either matchmaking or an immediate battle load. A
 * GameSessionSetup arrives through MenuStartGameSignal. The squad is saved, and for ordinary modes
 * a squad change is reported. The DebugData flags are then reset and set again from the mode.
 * Debug core mode skips the network and fills GameSessionData with empty match data. Every other
 * mode goes to MatchmakingRequests and waits for SuccessfulMatchmakingSignal, and both paths end
 * by loading the LoadingBattle scene.
 */
namespace Apocalypse.GameMenu.Service
{
    using Apocalypse.Bootstrap;
    using Apocalypse.GameMenu.UI;
    using Apocalypse.NetClient.Utils;
    using Apocalypse.Reports;
    using Apocalypse.Services;
    using Apocalypse.Services.Network;
    using Apocalypse.Settings;
    using System;
    using System.Linq;
    using UnityEngine;
    using View.Entity;
    using Zenject;

    public class GameStarter : IDisposable
    {
        private readonly IPlayerSettings _playerSettings;
        private readonly IBusinessEventReporter _businessEventReporter;

        private readonly MenuStartGameSignal _menuStartGameSignal;
        private readonly MatchmakingRequests _matchmakingRequests;
        private readonly SuccessfulMatchmakingSignal _successfulMatchmakingSignal;
        private readonly GameSessionData _gameSessionData;
        private readonly IPlayerIdentifier _playerIdentifier;
        private readonly ISceneLoader _sceneLoader;

        [Inject]

        public GameStarter(
            MenuStartGameSignal menuStartGameSignal,
            MatchmakingRequests matchmakingRequests,
            SuccessfulMatchmakingSignal successfulMatchmakingSignal,
            GameSessionData gameSessionData,
            IPlayerSettings playerSettings,
            IBusinessEventReporter businessEventReporter,
            IPlayerIdentifier playerIdentifier,
            ISceneLoader sceneLoader)
        {
            this._playerSettings = playerSettings;
            this._businessEventReporter = businessEventReporter;
            this._playerIdentifier = playerIdentifier;
            this._sceneLoader = sceneLoader;

            this._menuStartGameSignal = menuStartGameSignal;
            this._matchmakingRequests = matchmakingRequests;
            this._successfulMatchmakingSignal = successfulMatchmakingSignal;
            this._gameSessionData = gameSessionData;

            // Both handlers stay attached until Dispose detaches them.
            this._menuStartGameSignal.Event += this.OnStartGameSignal;
            this._successfulMatchmakingSignal.Event += this.OnSuccessfulMatchmaking;
        }

        public void Dispose()
        {
            this._menuStartGameSignal.Event -= this.OnStartGameSignal;
            this._successfulMatchmakingSignal.Event -= this.OnSuccessfulMatchmaking;
        }

        private void OnStartGameSignal(GameSessionSetup gameSessionSetup)
        {
            LegacyGameMode gameMode = gameSessionSetup.LegacyGameMode;
            string[] selectedUnits = gameSessionSetup.Units;

            if (!gameMode.IsDebugCoreMode())
            {
                // When no squad is stored yet, the current selection is the default, so the first
                // start reports nothing. SequenceEqual is order-sensitive, so a stored [a, b]
                // against a selected [b, a] counts as a change and is reported.
                string[] previouslySelectedUnits = _playerSettings.GetOrDefault(PlayerSettingKey.DefaultUnitsInSquad, selectedUnits);
                if(!previouslySelectedUnits.SequenceEqual(selectedUnits))
                    _businessEventReporter.ReportEvent("Change Character", Formatter.ToString(selectedUnits), new ReportOptions(new ReportGameMode(gameMode), new ReportSquad(selectedUnits)));
            }            

            // This is saved for every mode, including debug core, and only after the comparison
            // above, so the comparison still sees the previous squad.
            _playerSettings.Set(PlayerSettingKey.DefaultUnitsInSquad, selectedUnits);

            // IsDebugNetworkGame and IsPlayAgainstBots are set below only for debug network modes,
            // so this reset is what keeps them off for every other mode.
            DebugData.Reset();
            DebugData.IsDebugCoreMode = gameMode.IsDebugCoreMode();

            if (DebugData.IsDebugCoreMode)
            {
                StartDebugCoreMode(gameMode);
            }
            else
            {
                if(gameMode.IsDebugNetworkGame())
                {
                    DebugData.IsDebugNetworkGame = true;
                    DebugData.IsPlayAgainstBots = gameMode.IsDebugNetworkGameWithBots();
                }

                // The battle does not start here; it starts later in OnSuccessfulMatchmaking.
                _matchmakingRequests.RequestMatchmake(selectedUnits, gameMode, gameSessionSetup.InvitedByFriend, gameSessionSetup.FriendsInAliance);
            }
        }

        /// <summary>
        /// Stores the match under the player's profile id, with the mode taken from the signal data
        /// and the realtime clock at arrival, then loads the battle scene.
        /// </summary>
        private void OnSuccessfulMatchmaking(SuccessfulMatchmakingSignal.Data data)
        {
            _gameSessionData.Setup(_playerIdentifier.Profile.Id, data.GameMode, data, Time.realtimeSinceStartup);
            StartGame();
        }

        private void StartGame()
        {
            _sceneLoader.Load(Scene.LoadingBattle);
        }

        private void StartDebugCoreMode(LegacyGameMode gameMode)
        {
            // No server takes part in this mode, so both ids are Guid.Empty, the server info and
            // map are null, and the alliances and players are empty. GameMode and
            // PracticeModeSettings are left unset, and the mode goes to Setup directly.
            var data = new SuccessfulMatchmakingSignal.Data
            {
                GameSessionServerInfo = null,
                GameId = Guid.Empty,
                GameModeId = Guid.Empty,
                MapData = null,
                PlayerAliances = new BattlePlayerAliances
                {
                    Aliances = new BattleAlianceData[0]
                },
                Players = new System.Collections.Generic.List<NetClient.Models.Game.PlayerInfo>()
            };
            _gameSessionData.Setup(_playerIdentifier.Profile.Id, gameMode, data, Time.realtimeSinceStartup);

            StartGame();
        }
    }
}
