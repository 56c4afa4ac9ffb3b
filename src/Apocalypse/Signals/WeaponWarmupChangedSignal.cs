/*
 * Zenject signal that carries a unit, a tick count and the weapon warmup state.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class WeaponWarmupChangedSignal : Signal<WeaponWarmupChangedSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        /// <summary>
        /// There are three states: warmup started, cooldown started, or either one cancelled.
        /// </summary>
        public enum WarmupState
        {
            StartedWarmup,
            StartedCooldown,
            CancelledWarmupOrCooldown 
        }
        
        public struct Data
        {
            public Unit Unit;
            public int Ticks;
            public WarmupState State;
        }
    }
}
