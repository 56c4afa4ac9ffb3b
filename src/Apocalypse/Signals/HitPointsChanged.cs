/*
 * Zenject signal that carries an entity and the Delta by which its hit points changed.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class HitPointsChanged : Signal<HitPointsChanged.SignalData>
    {
        public class Trigger : TriggerBase {}
        
        public struct SignalData
        {
            public GameEntity Entity;
            public float Delta;
        }
    }
}
