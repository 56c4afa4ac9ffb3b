/*
 * Keeps each client's shared random generator in step during a battle and detects when clients
 * drift apart. After InitializeForBattle binds a BattleSessionChannel, RequestSynchronization asks
 * for a seed, and the matching response applies it through IRandomSynchronizer before calling the
 * stored callback. VerifyRandomWithCommand broadcasts the local generator state tagged with a
 * command and tick. Every such packet received is kept, and VerifyRandoms compares the states
 * reported for the same command and tick. The first mismatch is logged and reported as a "Desync"
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Utils;
using Apocalypse.Reports;
using Apocalypse.Services.Common;
using Apocalypse.Services.Network.Channels;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.Network.Service
{
    public class RandomValueSynchronizer
    {
        private readonly GameSessionData _gameSessionData;
        private readonly IBusinessEventReporter _businessEventReporter;
        private readonly NetworkSettings _networkSettings;

        private readonly IRandomSynchronizer _randomSynchronizer;
        private BattleSessionChannel _channel;
        /// <summary>
        /// Gates OnReceiveSessionPacket, so response packets that arrive before
        /// RequestSynchronization are ignored.
        /// </summary>
        private bool _isSynchronizationRequested;
        private Action _onSynchronized;
        /// <summary>
        /// Latch set by the first detected mismatch. While it is true, VerifyRandoms returns at
        /// once, so one desync is reported only once.
        /// </summary>
        private bool _randomsAreDifferent;
        /// <summary>
        /// Holds all verification packets from every player since the last DisposeAfterBattle. Each
        /// new packet triggers a rescan of the whole list.
        /// </summary>
        private readonly List<VerifyClientRandomPacket> _clientRandomVerifications = new List<VerifyClientRandomPacket>();

        [Inject]
        public RandomValueSynchronizer(IRandomSynchronizer randomSynchronizer, GameSessionData gameSessionData,
            IBusinessEventReporter businessEventReporter,
            NetworkSettings networkSettings)
        {
            _randomSynchronizer = randomSynchronizer;
            _gameSessionData = gameSessionData;
            _businessEventReporter = businessEventReporter;
            _networkSettings = networkSettings;
        }

        /// <summary>
        /// Must run before either send method, since both use _channel. Both handlers hang on the
        /// same session-packet event, so each receives every packet and filters by type.
        /// </summary>
        public void InitializeForBattle(BattleSessionChannel channel)
        {
            _channel = channel;
            _channel.SubscribeOnReceiveSessionPacket(OnReceiveSessionPacket);
            _channel.SubscribeOnReceiveSessionPacket(OnReceiveVerifyPacket);
        }

        /// <summary>
        /// Only the local state is sent here. The comparison happens when packets come back through
        /// OnReceiveVerifyPacket.
        /// </summary>
        public void VerifyRandomWithCommand(string command, int executionTick)
        {
            VerifyClientRandomPacket packet = new VerifyClientRandomPacket
            {
                CommandType = command,
                CommandTick = executionTick,
                RandomValue = _randomSynchronizer.GetState(),
                PlayerId = _gameSessionData.PlayerId
            };
            _channel.SendBattleSessionPacket(packet);
        }

        public void RequestSynchronization(Action onSynchronized)
        {
            Debug.Log("request random-sync " + _gameSessionData.PlayerId);
            _isSynchronizationRequested = true;
            _onSynchronized = onSynchronized;
            RequestRandomSynchronizationPacket packet = new RequestRandomSynchronizationPacket();
            _channel.SendBattleSessionPacket(packet);
        }

        private void OnReceiveSessionPacket(BattleSessionPacket packet)
        {
            if (!_isSynchronizationRequested) return;
            if (packet is RandomSynchronizationResponsePacket response)
            {
                _randomSynchronizer.ApplySeed(response.Seed);
                _onSynchronized();
            }
        }

        private void OnReceiveVerifyPacket(BattleSessionPacket packet) 
        {
            if (packet is VerifyClientRandomPacket verification)
            {
                _clientRandomVerifications.Add(verification);
                VerifyRandoms();
            }
        }

        private void VerifyRandoms()
        {
            if (_randomsAreDifferent) return;
            
            _randomsAreDifferent = false;
            // Packets describe the same point in the simulation when both CommandTick and
            // CommandType match, so states are compared only within such a group. Example: players
            // A and B both report 42 for "Move" at tick 10, which is one distinct value and no
            // desync. If B reports 43, the group has two distinct values and the mismatch is
            // reported.
            var groupedByCommand = _clientRandomVerifications.GroupBy(x => new { x.CommandTick, x.CommandType });
            foreach (var commandGroup in groupedByCommand)
            {
                var randomsDifferences = commandGroup.Select(x => x.RandomValue).Distinct();
                if (randomsDifferences.Count() > 1)
                {
                    // The tick is logged multiplied by ServerTickModifier, and the message lists
                    // each reporting player's id with its value.
                    string message = string.Format("Check on command {0}, tick {1}. Client randoms are: {2}",
                        commandGroup.Key.CommandType, _networkSettings.ServerTickModifier*commandGroup.Key.CommandTick,
                        Formatter.ToString(commandGroup.Select(x => x.PlayerId +" " + x.RandomValue)));
                    Debug.LogError("Client randoms are different now: " + message);
                    _randomsAreDifferent = true;
                    _businessEventReporter.ReportMetaEvent("Desync");
                    return;
                }
            }
        }

        public void DisposeAfterBattle(BattleSessionChannel getChannel)
        {
            // Clearing the list keeps groups from one battle from mixing with the next.
            _clientRandomVerifications.Clear();
            if (_channel != null)
            {
                _channel.UnsubscribeOnReceiveSessionPacket(OnReceiveSessionPacket);
                _channel.UnsubscribeOnReceiveSessionPacket(OnReceiveVerifyPacket);
            }
        }
    }
}
