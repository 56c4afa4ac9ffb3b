/*
 * Zenject signal that reports an actor's target and whether the actor is attacking that target
 * right now.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class AttackingTargetUpdatedSignal : Signal<AttackingTargetUpdatedSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        public struct Data
        {
            public Unit Actor;
            public Unit Target;
            public bool IsCurrentlyAttakingTarget;
        }
    }
}
