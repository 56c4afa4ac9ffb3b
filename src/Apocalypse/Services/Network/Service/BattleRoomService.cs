/*
 * Watches battle session packets and, for each player who leaves before the battle ends, reports a
 * business event and shows an on-screen message naming that player. The battle-end flag comes from
 * BattleEndSignal, which is subscribed in the constructor, while the packet subscription waits for
 * Initialize. Dispose undoes both subscriptions.
 */
using Apocalypse.Reports;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Signals;
using System;
using Zenject;

namespace Apocalypse.Services.Network.Service
{
    public class BattleRoomService : IDisposable
    {
        readonly PlayerMessageSignal.Trigger _messageTrigger;
        readonly GameSessionData _gameSession;
        readonly IBusinessEventReporter _businessEventReporter;
        readonly BattleEndSignal _battleEndSignal;
        BattleSessionChannel _channel;
        /// <summary>
        /// Set once by the end signal and never cleared, so leave messages stop for the rest of
        /// this instance's life.
        /// </summary>
        bool _isBattleEnded = false;

        public BattleRoomService(PlayerMessageSignal.Trigger messageTrigger, GameSessionData gameSessionData,
            IBusinessEventReporter businessEventReporter, BattleEndSignal battleEndSignal)
        {
            _messageTrigger = messageTrigger;
            _gameSession = gameSessionData;
            _businessEventReporter = businessEventReporter;

            _battleEndSignal = battleEndSignal;
            _battleEndSignal.Event += OnBattleEndSignal;
        }

        public void Initialize(BattleSessionChannel channel)
        {
            _channel = channel;
            _channel.SubscribeOnReceiveSessionPacket(OnReceiveSessionPacket);
        }

        public void Dispose()
        {
            // Skipped when Initialize never ran.
            if (_channel != null)
            {
                _channel.UnsubscribeOnReceiveSessionPacket(OnReceiveSessionPacket);
            }

            _battleEndSignal.Event -= OnBattleEndSignal;
        }

        void OnBattleEndSignal(BattleEndSignal.Data data)
        {
            _isBattleEnded = true;
        }

        void OnReceiveSessionPacket(BattleSessionPacket packet)
        {
            if (packet is PlayerLeftBattleSessionPacket)
            {
                var leftPlayerPacket = (PlayerLeftBattleSessionPacket) packet;
                var playerInfo = _gameSession.GetPlayerInfo(leftPlayerPacket.PlayerId);
                var playerName = playerInfo.Name;

                if (!_isBattleEnded)
                {
                    // Comparing against the local player id only chooses which event name is
                    // reported; the on-screen message fires in both cases.
                    if (_gameSession.PlayerId == leftPlayerPacket.PlayerId)
                    {
                        _businessEventReporter.ReportEvent("I left battle");
                    }
                    else
                    {
                        _businessEventReporter.ReportEvent("Player left battle");
                    }

                    _messageTrigger.Fire(new PlayerMessageSignal.Data()
                        {Text = string.Format("{0} has left battle", playerName)});
                }
            }
        }
    }
}
