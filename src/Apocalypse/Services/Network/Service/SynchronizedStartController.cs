/*
 * Coordinates the synchronized start of a battle: Initialize binds the channel, SendReadyToStart
 * announces the local player, and the server's answer decides the outcome. An all-ready answer
 * fires the OnAllPlayersReadyToStart signal with the server ticks at which the battle starts and
 * ends. A failure answer records the names of missing players, reports a business event and loads
 * the game lobby scene. GetWereFailedToStartPlayers exposes those names afterwards.
 */
using System;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Reports;
using Apocalypse.Services.Network.Channels;
using Apocalypse.View.Entity;

namespace Apocalypse.Services.Network.Service
{
    public class SynchronizedStartController : IDisposable
    {
        private readonly Signals.OnAllPlayersReadyToStart.Trigger _allPlayersReadyTrigger;
        private readonly GameSessionData _gameSessionData;
        private readonly SceneLoader _sceneLoader;
        /// <summary>
        /// Null unless the last handled answer was a failure; it holds display names, not ids.
        /// </summary>
        private string[] _failedToStartBecausePlayers;
        private readonly IBusinessEventReporter _businessEventReporter;
        private SynchronizedBattleStartChannel _channel;

        public SynchronizedStartController(Signals.OnAllPlayersReadyToStart.Trigger allPlayersReadyTrigger,
            GameSessionData gameSessionData, SceneLoader sceneLoader,
            IBusinessEventReporter businessEventReporter)
        {
            _allPlayersReadyTrigger = allPlayersReadyTrigger;
            _sceneLoader = sceneLoader;
            _businessEventReporter = businessEventReporter;
            _gameSessionData = gameSessionData;
        }

        public void Dispose()
        {
            if (_channel != null)
            {
                _channel.UnsubscribeOnReceive(OnReceivePacket);
            }
        }

        public void Initialize(SynchronizedBattleStartChannel channel)
        {
            _channel = channel;
            _channel.SubscribeOnReceive(OnReceivePacket);
        }

        /// <summary>
        /// Requires Initialize to have set _channel first.
        /// </summary>
        public void SendReadyToStart(Guid playerId)
        {
            ReadyToStartBattlePacket packet = new ReadyToStartBattlePacket
            {
                PlayerId = playerId,
            };
            _channel.Send(packet);
        }

        public string[] GetWereFailedToStartPlayers()
        {
            return _failedToStartBecausePlayers;
        }

        private void OnReceivePacket(SynchronizeBattleStartPacket packet)
        {
            // In debug core mode the answer is ignored and the handler stays subscribed.
            if (DebugData.IsDebugCoreMode)
            {
                _failedToStartBecausePlayers = null;
                return;
            }
            
            // Unsubscribing on the first real answer means only one outcome is acted on after each
            // Initialize.
            if (_channel != null)
            {
                _channel.UnsubscribeOnReceive(OnReceivePacket);
            }
            
            if (packet is AllPlayersReadyToStartBattlePacket)
            {
                var packetAllReady = (AllPlayersReadyToStartBattlePacket) packet;
                _allPlayersReadyTrigger.Fire(new Signals.OnAllPlayersReadyToStart.Data()
                {
                    EndAtServerTick = packetAllReady.ServerTickToEnd,
                    StartAtServerTick = packetAllReady.ServerTickToStart
                });
                _failedToStartBecausePlayers = null;
            }
            else if (packet is BattleStartFailedPacket)
            {
                var missingPlayers = ((BattleStartFailedPacket) packet).MissingPlayers;
                // Each missing id is looked up in the session data to get the player's display
                // name.
                _failedToStartBecausePlayers = missingPlayers
                    .Select(x => _gameSessionData.GetPlayerInfo(x).Name)
                    .ToArray();
                _businessEventReporter.ReportEvent("Failed to start - not all players started");
                _sceneLoader.Load(Bootstrap.Scene.GameLobby);
            }
        }
    }
}
