/*
 * Tracks server ticks received over the network and the client ticks already played, converting
 * between them by multiplying server ticks by ServerTickModifier. Initialize subscribes to the
 * tick channel and the start signal. The start signal fixes the client ticks at which play begins
 * and ends, and every received tick updates the newest client tick available. The game loop then
 * calls SetInitialTick once enough ticks have arrived, and IncreaseLastPlayedTick for each tick it
 * plays; both push the next tick into GameTime. In debug core mode, ticks are generated locally on
 * each fixed update instead of coming from the channel.
 */
using System;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Network.Channels;
using Apocalypse.View.Entity;
using UnityEngine;

namespace Apocalypse.Services.Network.Service
{
    public class TickService : ProfiledFixedTickable, IDisposable
    {
        private readonly Signals.StartGameSignal _startGameSignal;
        private readonly NetworkSettings _networkSettings;
        private readonly bool _debug;
        /// <summary>
        /// Starts as an empty delegate so it can be invoked without subscribers. It fires on the
        /// first tick after Initialize, and again after Dispose resets the flag.
        /// </summary>
        public event Action OnTicksEstablished = () => { };
        private readonly GameTime _gameTime;
        private GameTickChannel _channel;
        /// <summary>
        /// These tick fields hold client ticks and use -1 for not yet known.
        /// </summary>
        private int _lastReceivedClientTick = -1;
        private int _startAtClientTick = -1;
        private int _endAtClientTick = -1;
        private int _lastPlayedClientTick = -1;
        private int _debugClientTickIndex = -1;
        private bool _anyTicksReceived = false;

        public TickService(Signals.StartGameSignal startGameSignal, NetworkSettings networkSettings, GameTime gameTime)
        {
            _startGameSignal = startGameSignal;
            _networkSettings = networkSettings;
            _gameTime = gameTime;
        }

        public void Dispose()
        {
            if (_channel != null)
            {
                _channel.UnsubsribeOnReceiveTick(OnReceiveTick);
            }
            _startGameSignal.Event -= OnStart;
            _anyTicksReceived = false;
        }

        public void Initialize(GameTickChannel channel)
        {
            _channel = channel;
            _channel.SubsribeOnReceiveTick(OnReceiveTick);
            _startGameSignal.Event += OnStart;
        }

        protected override void ProfiledFixedTick()
        {
            if (DebugData.IsDebugCoreMode)
            {
                _debugClientTickIndex++;
                // Integer division makes each server tick last ServerTickModifier fixed updates.
                // With a modifier of 3, indices 0 to 2 give server tick 0 and indices 3 to 5 give
                // server tick 1.
                OnReceiveTick(_debugClientTickIndex / _networkSettings.ServerTickModifier);
            }
        }
        
        private void OnStart(Signals.StartGameSignal.Data data)
        {
            _startAtClientTick = data.StartAtServerTick*_networkSettings.ServerTickModifier;
            // An end tick of -1 means no end, and it is kept as -1 rather than scaled.
            _endAtClientTick = data.EndAtServerTick == -1 ? -1 : data.EndAtServerTick * _networkSettings.ServerTickModifier;
        }

        private void OnReceiveTick(int tickIndex)
        {
            if (!_anyTicksReceived)
            {
                OnTicksEstablished();
                _anyTicksReceived = true;
            }
            
            // Example: with a modifier of 3, server tick 5 becomes client tick 15.
            _lastReceivedClientTick = tickIndex*_networkSettings.ServerTickModifier;
            if (_debug) Debug.Log("Tick: "+ _lastReceivedClientTick+" / "+tickIndex + " / played tick "+_lastPlayedClientTick);
        }
        
        public int GetLastServerTick()
        {
            // Before any tick arrives this gives 0 for a modifier above 1, because -1 divided by
            // it truncates toward 0.
            return _lastReceivedClientTick / _networkSettings.ServerTickModifier;
        }
        
        public bool IsReceivedEnoughTicksToStart()
        {
            if (_startAtClientTick == -1) return false;
            bool enough = _startAtClientTick <= _lastReceivedClientTick; 
            return enough;
        }
        
        public void SetInitialTick()
        {
            // Play continues right after the start tick, so GameTime gets the start tick + 1.
            _lastPlayedClientTick = _startAtClientTick;
            _gameTime.SetCurrentTick(_lastPlayedClientTick+1);
        }

        public void IncreaseLastPlayedTick()
        {
            _lastPlayedClientTick++;
            _gameTime.SetCurrentTick(_lastPlayedClientTick+1);
            DebugData.LastPlayedTick = _lastPlayedClientTick;
        }

        public int GetTicksToPlay()
        {
            // Example: with 30 received and 25 played, 5 client ticks remain to play.
            return _lastReceivedClientTick - _lastPlayedClientTick;
        }

        public int GetClientTick(int serverTick)
        {
            return serverTick*_networkSettings.ServerTickModifier;
        }

        public int GetMissedTicks(int executionTick)
        {
            // Positive when GameTime has already passed the command's execution tick, measured in
            // client ticks.
            return _gameTime.Tick - executionTick*_networkSettings.ServerTickModifier;
        }

        public bool IsFinalServerTickPlayed()
        {
            // With no end tick (-1), this stays false once play has begun.
            return _lastPlayedClientTick != -1 && _lastPlayedClientTick == _endAtClientTick;
        }

        public int GetTicksToPlayUntilEndSession()
        {
            if (_lastPlayedClientTick == -1 || _endAtClientTick == -1) return -1;
            return _endAtClientTick - _lastPlayedClientTick;
        }
        
        public float GetTempDelayForPlayerCommand()
        {
            if (DebugData.IsDebugCoreMode) return 0.5f;
            int notPlayedServerTicks = this.GetTicksToPlay();
            int delayServerTicks = _networkSettings.DelayPlayerOrderServerTicks*_networkSettings.ServerTickModifier;
            int delayPlayerOrder = notPlayedServerTicks + delayServerTicks;
            return delayPlayerOrder * _gameTime.ConstantTickTime;
        }
    }
}
