using System;
using System.Collections.Generic;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.UI;
using Apocalypse.NetClient.Api.Game;
using Apocalypse.NetClient.Messages.Game;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Network;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Signals;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.Network.Service
{
    /// <summary>
    /// Asks the server for a game session on RequestMatchmakingSignal, listens on the session's
    /// topics once its id is known, reports how many players have joined and fires the match
    /// result. The server's reply comes on the network thread, so it is taken up on the next tick.
    /// </summary>
    public class MatchmakingService : ITickable, IDisposable
    {
        private readonly ServerConnector _serverConnector;
        private readonly NetworkChannels _networkChannels;
        private readonly RequestMatchmakingSignal _requestMatchmakingSignal;
        private readonly CancelMatchmakingSignal _cancelMatchmakingSignal;
        private readonly ConfigLoadedSignal _configLoadedSignal;
        private readonly SuccessfulMatchmakingSignal.Trigger _successfulMatchmakingTrigger;
        private readonly MatchmakingProgressSignal.Trigger _matchmakingProgressTrigger;

        private readonly object _responseLock = new object();
        private GameSessionResponse _pendingResponse;
        private MatchmakingChannel _channel;
        private PracticeModeSettings _practiceModeSettings;
        private LegacyGameMode _gameMode;
        private GameSession _gameSession;
        private int _requestIndex;

        public MatchmakingService(ServerConnector serverConnector, NetworkChannels networkChannels,
            RequestMatchmakingSignal requestMatchmakingSignal, CancelMatchmakingSignal cancelMatchmakingSignal,
            ConfigLoadedSignal configLoadedSignal, SuccessfulMatchmakingSignal.Trigger successfulMatchmakingTrigger,
            MatchmakingProgressSignal.Trigger matchmakingProgressTrigger)
        {
            _serverConnector = serverConnector;
            _networkChannels = networkChannels;
            _requestMatchmakingSignal = requestMatchmakingSignal;
            _cancelMatchmakingSignal = cancelMatchmakingSignal;
            _configLoadedSignal = configLoadedSignal;
            _successfulMatchmakingTrigger = successfulMatchmakingTrigger;
            _matchmakingProgressTrigger = matchmakingProgressTrigger;
            // The practice settings arrive with the remote configs, after this service exists.
            _configLoadedSignal.Event += OnConfigLoaded;
        }

        /// <summary>
        /// Starts listening to requests and to the channel; NetworkInitializer calls it on entering
        /// the lobby.
        /// </summary>
        public void Initialize(MatchmakingChannel channel)
        {
            _channel = channel;
            _channel.OnReceiveMatchmakingResponse(OnSuccessfulMatchmaking);
            _channel.OnGameSessionStateUpdate(OnGameSessionStateUpdate);
            _requestMatchmakingSignal.Event -= OnRequestMatchmaking;
            _requestMatchmakingSignal.Event += OnRequestMatchmaking;
            _cancelMatchmakingSignal.Event -= AbortMatchmakingRequest;
            _cancelMatchmakingSignal.Event += AbortMatchmakingRequest;
        }

        public void Dispose()
        {
            _requestMatchmakingSignal.Event -= OnRequestMatchmaking;
            _cancelMatchmakingSignal.Event -= AbortMatchmakingRequest;
            if (_channel != null)
            {
                _channel.OnReceiveMatchmakingResponse(x => { });
                _channel.OnGameSessionStateUpdate(x => { });
            }

            _gameMode = null;
            _gameSession = null;
        }

        /// <summary>
        /// Leaves the session being searched, if any: the server is told and its topics dropped.
        /// </summary>
        public void AbortMatchmakingRequest()
        {
            _requestIndex++;
            if (_gameSession != null && _serverConnector.Client != null)
            {
                GameApi.NotifyGameAborted(_serverConnector.Client, _gameSession);
                _networkChannels.Unsubscribe();
            }

            _gameMode = null;
            _gameSession = null;
        }

        public void Tick()
        {
            GameSessionResponse response;
            lock (_responseLock)
            {
                response = _pendingResponse;
                _pendingResponse = null;
            }

            if (response == null || _gameMode == null || response.GameSessionState == null)
            {
                return;
            }

            // A session joined earlier keeps its topics until it is left.
            _networkChannels.Unsubscribe();
            _gameSession = response.GameSessionState.GameSession;
            _networkChannels.SetGameId(_gameSession.Id);
            OnGameSessionStateUpdate(response.GameSessionState);
        }

        private void OnConfigLoaded(ConfigLoadedSignal.Data data)
        {
            if (data.Config is PracticeModeSettings settings)
            {
                _practiceModeSettings = settings;
            }
        }

        private void OnRequestMatchmaking(RequestMatchmakingSignal.Data data)
        {
            _gameMode = data.LegacyGameMode;
            int requestIndex = ++_requestIndex;
            GameApi.FindGameSession(_serverConnector.Client, data.PlayersData, data.LegacyGameMode.Name,
                response =>
                {
                    // A reply to a request that was aborted or replaced since is dropped.
                    lock (_responseLock)
                    {
                        if (requestIndex == _requestIndex)
                        {
                            _pendingResponse = response;
                        }
                    }
                },
                error => Debug.LogError("Matchmaking request failed: " + error));
        }

        private void OnGameSessionStateUpdate(GameSessionStatePacket packet)
        {
            if (_gameMode == null || packet.GameSession == null)
            {
                return;
            }

            _gameSession = packet.GameSession;
            _matchmakingProgressTrigger.Fire(new MatchmakingProgressSignal.Data
            {
                PlayerCount = packet.GameSession.PlayerData.Count
            });
        }

        private void OnSuccessfulMatchmaking(SuccessfulMatchmakingPacket packet)
        {
            // Only the first result of the current search counts; the retained packet comes again
            // on a later subscription.
            if (_gameMode == null || _gameSession == null || packet.GameId != _gameSession.Id)
            {
                return;
            }

            var gameMode = _gameMode;
            _gameMode = null;
            _successfulMatchmakingTrigger.Fire(new SuccessfulMatchmakingSignal.Data
            {
                GameId = packet.GameId,
                GameModeId = packet.GameModeId,
                MapData = packet.MapData,
                PlayerAliances = packet.PlayerAliances,
                Players = packet.Players ?? new List<PlayerInfo>(),
                GameSessionServerInfo = _gameSession,
                PracticeModeSettings = _practiceModeSettings,
                GameMode = gameMode
            });
        }
    }
}
