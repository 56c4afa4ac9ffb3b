/*
 * Zenject signal that carries the attacker, the victim and the Damage value of a hit.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class IsGettingHitSignal : Signal<IsGettingHitSignal.SignalData>
    {
        public class Trigger : TriggerBase {}
        
        public struct SignalData
        {
            public GameEntity Attacker;
            public GameEntity Victim;
            public Damage Damage;
        }
    }
}
