/*
 * Zenject signal that carries a unit and the activator container it activated.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class ContainerActivatedSignal : Signal<ContainerActivatedSignal.Data>
    {
        public class Trigger : TriggerBase {}
        
        public struct Data
        {
            public Unit Unit;
            public ActivatorContainer Container;
        }
    }
}
