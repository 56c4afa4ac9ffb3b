/*
 * Counts a dumping session down in _ticksLeft. OnReceive arms the count from a
 * StartDumpingSessionPacket addressed to this player and game, and each DumpState call records one
 * state and decrements it. States collect in _states and go out as one DumpBattleStatePacket for
 * every ten states, and once more when the count reaches zero. Initialize must run before any
 * session can start, and Dispose detaches the same handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Services.Network.Service.GameState;
using UnityEngine;

namespace Apocalypse.Services.Network.Service
{
    /// <summary>
    /// Records the battle state after every played tick once the server opens a dumping session
    /// for this player, for NetworkSettings.NumberOfTicksToDumpState ticks, and sends the states in
    /// batches on the game's dump topic (the navigation grid too when DumpGrid is set). The server
    /// compares the clients' dumps and answers a mismatch with ErrorStatesAreOutOfSyncPacket.
    /// </summary>
    public class DumpStateService : IDisposable
    {
        /// <summary>
        /// With NumberOfTicksToDumpState at 25, three packets go out, holding 10, 10 and 5 states.
        /// </summary>
        private const int StatesPerPacket = 10;

        private readonly World _world;
        private readonly GameTime _gameTime;
        private readonly GameSessionData _gameSessionData;
        private readonly TestSynchronizedFloatOperations _floatOperations;
        private readonly NetworkSettings _networkSettings;
        private readonly NavigationGridHandler _navigationGridHandler;
        private readonly List<ClientState> _states = new List<ClientState>();
        private DumpStateChannel _channel;
        private int _ticksLeft;

        public DumpStateService(World world, GameTime gameTime, GameSessionData gameSessionData,
            TestSynchronizedFloatOperations floatOperations, NetworkSettings networkSettings, NavigationGridHandler navigationGridHandler)
        {
            _world = world;
            _gameTime = gameTime;
            _gameSessionData = gameSessionData;
            _floatOperations = floatOperations;
            _networkSettings = networkSettings;
            _navigationGridHandler = navigationGridHandler;
        }

        /// <summary>
        /// True from the server's ask for dumps until the session's ticks are recorded;
        /// DumpRaycastService follows it.
        /// </summary>
        public bool IsDumping
        {
            get { return _ticksLeft > 0; }
        }

        public void Initialize(DumpStateChannel channel)
        {
            _channel = channel;
            _channel.OnReceive += OnReceive;
        }

        public void Dispose()
        {
            // Does nothing when Initialize never ran.
            if (_channel != null)
            {
                _channel.OnReceive -= OnReceive;
            }
        }

        public void DumpState()
        {
            if (!IsDumping)
            {
                return;
            }

            // The object list is taken once, so WorldEntities and Weapons describe the same set of
            // entities.
            var entities = _world.GetObjects();
            // Weapons comes only from units whose Weapon.Value is not null, so it can be shorter
            // than the unit count and has no gaps.
            _states.Add(new ClientState
            {
                PlayTime = _gameTime.PlayTime,
                WorldEntities = entities.Select(x => x.GetSerializationData()).ToArray(),
                Weapons = entities.OfType<Unit>().Where(x => x.Weapon.Value != null)
                    .Select(x => x.Weapon.Value.GetSerializationData()).ToArray(),
                FloatTestData = _floatOperations.Run(),
                NavigationGrid = _networkSettings.DumpGrid ? _navigationGridHandler.GetObstacleGrid().GetTransportData() : null
            });
            _ticksLeft--;

            // The zero check sends a short last batch, so no recorded state is left behind when
            // the session ends.
            if (_states.Count >= StatesPerPacket || _ticksLeft == 0)
            {
                // EndTick is the game tick at the moment the batch is sent, not the tick at which
                // its first state was recorded.
                _channel.SendMessage(new DumpBattleStatePacket
                {
                    EndTick = _gameTime.Tick,
                    PlayerId = _gameSessionData.PlayerId,
                    GameId = _gameSessionData.GameId,
                    States = _states.ToArray()
                });
                // Clearing after the send starts the next batch empty; ToArray above gave the
                // packet its own array.
                _states.Clear();
            }
        }

        private void OnReceive(NetworkPacket packet)
        {
            var start = packet as StartDumpingSessionPacket;
            // Start packets for another player or game are ignored. A matching one during a
            // session restarts the count, while states already buffered stay and go out with the
            // next batch.
            if (start != null && start.PlayerId == _gameSessionData.PlayerId && start.GameId == _gameSessionData.GameId)
            {
                // A setting of zero or less leaves IsDumping false, so that session records
                // nothing.
                _ticksLeft = _networkSettings.NumberOfTicksToDumpState;
            }

            var outOfSync = packet as ErrorStatesAreOutOfSyncPacket;
            if (outOfSync != null)
            {
                // The report is only logged here, and dumping carries on unchanged.
                Debug.LogError(string.Format("States are out of sync at tick {0}: {1} is {2} / {3}. {4}",
                    outOfSync.Tick != null ? outOfSync.Tick.Tick : -1, outOfSync.DifferentField,
                    outOfSync.Value1, outOfSync.Value2, outOfSync.Message));
            }
        }
    }
}
