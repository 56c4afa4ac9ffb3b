/*
 * Starts a battle. In debug core mode it fires the start signal at once. Otherwise it waits for
 * the battle network to come up, synchronizes random values, reports this player ready, and fires
 * the start signal when the server says all players are ready. The all-players-ready event is
 * subscribed in the constructor and unsubscribed in Dispose, so the start can arrive at any time
 * between the two. Start and end server ticks come from the server, optionally shifted earlier by
 * debug settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Bootstrap;
using JetBrains.Annotations;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Service;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.View.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services
{
    // Mediator for read GameSessionData and manipulates with network controllers
    public class BattleGameController : IInitializable, IDisposable
    {
        /// <summary>
        /// Optional injection: it is null when no debug settings are bound, and it is checked
        /// before use.
        /// </summary>
        private readonly DebugSettings _debugSettings;
        private readonly BattleServiceInitializer _battleServiceInitializer;
        private readonly GameSessionData _battleSession;
        private readonly StartGameSignal.Trigger _startGameTrigger;
        private readonly SynchronizedStartController _synchronizedStartController;
        private readonly RandomValueSynchronizer _randomValueSynchronizer;
        private readonly GameLogForPlayer _logForPlayer;
        private readonly OnAllPlayersReadyToStart _onAllPlayersReadyToStart;

        /// <summary>
        /// Keeps ready from being sent twice if the synchronization callback is invoked more than
        /// once.
        /// </summary>
        private bool _isSentReadyToStart;

        public BattleGameController(
            [CanBeNull, InjectOptional] DebugSettings debugSettings,
            BattleServiceInitializer battleServiceInitializer,
            GameSessionData battleSession,
            StartGameSignal.Trigger startGameTrigger,
            SynchronizedStartController synchronizedStartController,
            RandomValueSynchronizer randomValueSynchronizer,
            GameLogForPlayer logForPlayer,
            OnAllPlayersReadyToStart onAllPlayersReadyToStart)
        {
            _debugSettings = debugSettings;
            _battleServiceInitializer = battleServiceInitializer;
            _battleSession = battleSession;
            _startGameTrigger = startGameTrigger;
            _synchronizedStartController = synchronizedStartController;
            _randomValueSynchronizer = randomValueSynchronizer;
            _logForPlayer = logForPlayer;
            _onAllPlayersReadyToStart = onAllPlayersReadyToStart;

            _onAllPlayersReadyToStart.Event += OnAllPlayersReadyToStart;
        }

        public void Dispose()
        {
            _onAllPlayersReadyToStart.Event -= OnAllPlayersReadyToStart;
        }

        public void Initialize()
        {
            if (DebugData.IsDebugCoreMode)
            {
                // The start tick is fixed here and no end tick is set, since no server is
                // involved.
                _startGameTrigger.Fire(new StartGameSignal.Data { StartAtServerTick = 50 }); // Emulate start game pool
                return;
            }

            // OnBattleNetworkReady runs as the callback once the initializer completes.
            _battleServiceInitializer.Initialize(OnBattleNetworkReady);
        }

        private void OnBattleNetworkReady()
        {
            // Ready is sent only inside the synchronization callback, so it never precedes random
            // value synchronization.
            _randomValueSynchronizer.RequestSynchronization(() =>
            {
                if (!_isSentReadyToStart)
                {
                    _synchronizedStartController.SendReadyToStart(_battleSession.PlayerId);
                    _isSentReadyToStart = true;
                }
            });
        }

        private void OnAllPlayersReadyToStart(OnAllPlayersReadyToStart.Data data)
        {
            var args = new StartGameSignal.Data
            {
                StartAtServerTick = data.StartAtServerTick,
                EndAtServerTick = data.EndAtServerTick
            };

            if (_debugSettings != null && _debugSettings.IsDebugSettingsEnabled)
            {
                // Example: 150 frames gives 150 / 60 = 2 under integer division, so the start and
                // end ticks both move 2 earlier; fewer than 60 frames changes nothing.
                int waitingFrames = _debugSettings.GetReduceWaitingScreenTime();
                int waitingSeconds = waitingFrames / 60;

                args.EndAtServerTick -= waitingSeconds;
                args.StartAtServerTick -= waitingSeconds;
            }

            _startGameTrigger.Fire(args);
        }

        /// <summary>
        /// Builds one line for this player's alliance and one "Versus:" line for each other
        /// alliance. Each player is written as id, unit count and "&amp; core" when present, for
        /// example "7 [3 units &amp; core]", with players joined by " &amp; ". If the player is in
        /// no alliance, the own part stays empty.
        /// </summary>
        private void LogStartGameForPlayer()
        {
            string playerOwn = string.Empty;
            List<string> versus = new List<string>();

            var playerId = _battleSession.PlayerId;

            foreach (var aliance in _battleSession.PvpPlayerAliances.Aliances)
            {
                var playerIdList = aliance.Players.Select(x => x.PlayerId).ToArray();
                var playerNameList = aliance.Players.Select(x => $"{x.PlayerId} [{x.Units.Length} units{(x.Core ? " & core" : string.Empty)}]").ToArray();
                var playerNamesString = string.Join(" & ", playerNameList);
                if (playerIdList.Contains(playerId))
                {
                    playerOwn = playerNamesString;
                }
                else
                {
                    versus.Add(playerNamesString);
                }
            }
            var versusStr = string.Join("\n", versus.Select(x => $"Versus: {x}").ToArray());
            var log = $"Start game: {playerOwn}" + "\n" + versusStr;
            _logForPlayer.Write(log);
        }
    }
}
