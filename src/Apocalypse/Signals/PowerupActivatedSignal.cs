/*
 * Zenject signal that carries the activated powerup, the unit it applies to and an Amount float.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class PowerupActivatedSignal : Signal<PowerupActivatedSignal.Data>
    {
        public class Trigger : TriggerBase {}
        
        public struct Data
        {
            public IPowerup Powerup;
            public Unit Unit;
            public float Amount;
        }
    }
}
