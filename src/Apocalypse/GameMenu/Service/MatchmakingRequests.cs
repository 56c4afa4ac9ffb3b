/*
 * Sends matchmaking requests and, when the practice button is hidden, falls back to a 2v2 bot game
 * after a wait. RequestMatchmake builds the player's squad with stored modifications, fires the
 * request and starts a timer. Tick, driven each frame as an ITickable, checks the timer against a
 * wait that grows with the number of matched players. When the wait runs out, Tick cancels the
 * search and requests again with Bots2X2. Success, a cancel from the UI and the fallback itself
 * all stop the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.GameMenu.Service.Storage;
using Apocalypse.GameMenu.UI;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using UnityEngine;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class MatchmakingRequests : ITickable, IDisposable
    {
        private readonly PlayerModificationsStorage _playerModificationsStorage;
        private readonly SuccessfulMatchmakingSignal _successfulMatchmakingSignal;
        private readonly UICancelMatchmakingSignal _uiCancelMatchmakingSignal;
        private readonly CancelMatchmakingSignal.Trigger _cancelMatchmakingTrigger;
        private readonly RequestMatchmakingSignal.Trigger _requestMatchmakingTrigger;
        private readonly IPlayerIdentifier _playerIdentifier;
        private readonly TutorialSettings _tutorialSettings;
        private readonly MatchmakingProgressSignal _matchmakingProgressSignal;

        /// <summary>
        /// The timer state is set by RequestMatchmake and cleared by success, UI cancel or
        /// fallback. _matchedPlayers comes from progress signals and picks the wait length.
        /// </summary>
        private bool _timerEnabled;
        private float _timerStart;
        /// <summary>
        /// This is a struct field, so it holds its own copy of the last request, which the fallback
        /// edits and resends.
        /// </summary>
        private RequestMatchmakingSignal.Data _requestData;
        private int _matchedPlayers;

        public MatchmakingRequests(
            PlayerModificationsStorage playerModificationsStorage,
            SuccessfulMatchmakingSignal successfulMatchmakingSignal,
            CancelMatchmakingSignal.Trigger cancelMatchmakingTrigger,
            RequestMatchmakingSignal.Trigger requestMatchmakingTrigger,
            IPlayerIdentifier playerIdentifier,
            TutorialSettings tutorialSettings,
            UICancelMatchmakingSignal uiCancelMatchmakingSignal,
            MatchmakingProgressSignal matchmakingProgressSignal)
        {
            this._playerModificationsStorage = playerModificationsStorage;
            this._successfulMatchmakingSignal = successfulMatchmakingSignal;
            this._cancelMatchmakingTrigger = cancelMatchmakingTrigger;
            this._requestMatchmakingTrigger = requestMatchmakingTrigger;
            this._playerIdentifier = playerIdentifier;
            this._tutorialSettings = tutorialSettings;
            this._uiCancelMatchmakingSignal = uiCancelMatchmakingSignal;
            this._matchmakingProgressSignal = matchmakingProgressSignal;
            
            this._successfulMatchmakingSignal.Event += this.OnMatchmakingSuccess;
            this._uiCancelMatchmakingSignal.Event += this.OnCancelMatchmakingSignalFromUI;
            this._matchmakingProgressSignal.Event += OnMatchmakingProgressSignal;
        }

        public void Dispose()
        {
            this._successfulMatchmakingSignal.Event -= this.OnMatchmakingSuccess;
            this._uiCancelMatchmakingSignal.Event -= this.OnCancelMatchmakingSignalFromUI;
            this._matchmakingProgressSignal.Event -= OnMatchmakingProgressSignal;
        }

        public void Tick()
        {
            if(!_timerEnabled)
            {
                return;
            }
            
            float timestamp = GetTimestamp() - _timerStart;

            float timestampToStartPvBotsAutomatically = GetTimestampToStartPvBotsAutomatically();

            // The comparison is strictly greater-than, measured in seconds since the last scene
            // load at the time of the request.
            if(timestamp > timestampToStartPvBotsAutomatically)
            {
                _cancelMatchmakingTrigger.Fire();
                // Only the mode changes; the same player id and squad are resent as a bot game.
                _requestData.LegacyGameMode = LegacyGameMode.Bots2X2;
                TriggerMatchmake(_requestData);

                _timerEnabled = false;
            }
        }

        public void RequestMatchmake(string[] units, LegacyGameMode gameMode, string invitedByFriend, List<BattlePlayerData> friendsInAliance)
        {
            // Counting restarts so the first wait uses the first threshold.
            _matchedPlayers = 0;

            // One BattleUnitData per unit id, in the same order, each carrying that unit's stored
            // modifications.
            BattleUnitData[] battleUnitDatas = units
                .Select(unitId => new BattleUnitData()
                {
                    UnitId = unitId,
                    ModifiedEntities = _playerModificationsStorage.GetModifiedEntities(unitId),
                })
                .ToArray();

            var requestData = new RequestMatchmakingSignal.Data()
            {
                PlayersData = new BattlePlayerData()
                {
                    PlayerId = _playerIdentifier.PlayerId,
                    Units = battleUnitDatas
                },
                LegacyGameMode = gameMode
            };

            TriggerMatchmake(requestData);
            
            // The timer runs only when the practice button is disabled, so with practice enabled
            // no bot fallback happens.
            _timerEnabled = GetIfHidenPracticeMode();
            _timerStart = GetTimestamp();
            this._requestData = requestData;
        }

        private bool GetIfHidenPracticeMode()
        {
            return !_tutorialSettings.IsPracticeButtonEnabled;
        }

        private void TriggerMatchmake(RequestMatchmakingSignal.Data requestData)
        {
            _requestMatchmakingTrigger.Fire(requestData);
        }

        /// <summary>
        /// Besides stopping the timer, this forwards the UI cancel as the CancelMatchmakingSignal
        /// trigger.
        /// </summary>
        private void OnCancelMatchmakingSignalFromUI()
        {
            _cancelMatchmakingTrigger.Fire(); 
            _timerEnabled = false;
        }

        private void OnMatchmakingSuccess(SuccessfulMatchmakingSignal.Data obj)
        {
            _timerEnabled = false;
        }

        /// <summary>
        /// Because Tick rereads this count every frame, the wait can lengthen while the search is
        /// in progress.
        /// </summary>
        private void OnMatchmakingProgressSignal(MatchmakingProgressSignal.Data data)
        {
            _matchedPlayers = data.PlayerCount;
        }

        /// <summary>
        /// With thresholds [10, 20, 30]: 0 or 1 matched players give index 0, so 10; 2 gives 20; 5
        /// gives index 4, past the end, so the last entry, 30. The array must hold at least one
        /// entry.
        /// </summary>
        private float GetTimestampToStartPvBotsAutomatically()
        {
            // matched player 0 => wait for 1 player
            int index = _matchedPlayers == 0 ? 0 : _matchedPlayers - 1;
            if (index >= _tutorialSettings.TimestampsToStartPvBotsAutomatically.Length)
            {
                return _tutorialSettings.TimestampsToStartPvBotsAutomatically.Last();
            }
            else
            {
                return _tutorialSettings.TimestampsToStartPvBotsAutomatically[index];
            }
        }

        /// <summary>
        /// Time.timeSinceLevelLoad restarts on each scene load, so the start time and Tick must
        /// fall within the same scene.
        /// </summary>
        private static float GetTimestamp()
        {
            return Time.timeSinceLevelLoad;
        }
    }
}
