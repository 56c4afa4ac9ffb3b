/*
 * Zenject signal that carries the dead unit and the entity recorded as its attacker.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class KillUnitSignal : Signal<KillUnitSignal.Data>
    {
        public class Trigger : TriggerBase {}
        
        public struct Data
        {
            public GameEntity Attacker;
            public Unit DeadUnit;
        }
    }
}
