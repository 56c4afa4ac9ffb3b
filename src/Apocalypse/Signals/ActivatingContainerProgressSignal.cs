/*
 * Zenject signal that reports how far a unit has progressed in activating a container.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class ActivatingContainerProgressSignal : Signal<ActivatingContainerProgressSignal.Data>
    {
        /// <summary>
        /// Data is a class here, so all handlers share the same instance.
        /// </summary>
        public class Data
        {
            public Unit Unit;
            public float Progress;
        }
        public class Trigger : TriggerBase { }
    }
}
