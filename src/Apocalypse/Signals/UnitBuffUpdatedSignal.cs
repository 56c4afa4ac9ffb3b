/*
 * Zenject signal that carries a unit and the buff providers coming from obstacles.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Zenject;

namespace Apocalypse.Signals
{
    public class UnitBuffUpdatedSignal : Signal<UnitBuffUpdatedSignal.Data>
    {
        public class Trigger : TriggerBase {}
        public struct Data
        {
            public Unit Unit;
            /// <summary>
            /// The List is passed by reference, so handlers see the sender's own list.
            /// </summary>
            public List<IBuffProvider> ObstacleBuffs;
        }
    }
}
