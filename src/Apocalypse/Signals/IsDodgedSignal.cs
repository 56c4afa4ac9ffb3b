/*
 * Zenject signal that names the attacker and the target involved in a dodge.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class IsDodgedSignal : Signal<IsDodgedSignal.SignalData>
    {
        public class Trigger : TriggerBase {}
        
        public struct SignalData
        {
            public GameEntity Attacker;
            public GameEntity Target;
        }
    }
}
