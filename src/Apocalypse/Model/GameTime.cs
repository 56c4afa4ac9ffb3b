/*
 * Holds the client's view of game time: a tick count set from outside, a fixed per-tick duration
 * taken from the network settings at construction, and play time derived from the two. It also has
 * day, hour and minute counters that start at zero, and a pause flag that it only stores and
 * returns.
 */
using UnityEngine;
using UniRx;
using Apocalypse.NetClient.Models.Settings;
using Zenject;

namespace Apocalypse.Model
{
    public class GameTime
    {
        public readonly ReactiveProperty<int> Days;
        public readonly ReactiveProperty<int> Hours;
        public readonly ReactiveProperty<int> Minutes;
        public readonly ReactiveProperty<int> TotalMinutes;
        public readonly ReactiveProperty<int> TotalSeconds;

        private bool _isPaused;

        [Inject]
        public GameTime(NetworkSettings networkSettings)
        {
            // The per-tick duration is the server tick time divided by its modifier, and it stays
            // fixed for the object's lifetime.
            ConstantTickTime = networkSettings.ServerTickTime / networkSettings.ServerTickModifier;
            Days = new IntReactiveProperty(0);
            Hours = new IntReactiveProperty(0);
            Minutes = new IntReactiveProperty(0);
            TotalMinutes = new ReactiveProperty<int>(0);
            TotalSeconds = new ReactiveProperty<int>(0);
        }

        public float ConstantTickTime { get; private set; }
        public int Tick { get; private set; }
        /// <summary>
        /// Computed on every read, so it follows SetCurrentTick at once; for example, a duration of
        /// 0.1 at tick 50 gives 5.
        /// </summary>
        public float PlayTime { get { return Tick * ConstantTickTime; } }

        public void SetPause(bool isPaused)
        {
            _isPaused = isPaused;
        }

        public bool IsPaused()
        {
            return _isPaused;
        }

        public void SetCurrentTick(int tick)
        {
            Tick = tick;
        }
    }
}
