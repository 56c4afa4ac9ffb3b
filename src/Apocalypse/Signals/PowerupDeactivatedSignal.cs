/*
 * Zenject signal that carries a powerup and its unit on deactivation; unlike the activation
 * signal, it has no Amount.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class PowerupDeactivatedSignal : Signal<PowerupDeactivatedSignal.Data>
    {
        public class Trigger : TriggerBase {}
        
        public struct Data
        {
            public IPowerup Powerup;
            public Unit Unit;
        }
    }
}
