/*
 * Zenject signal that carries only the unit whose weapon changed.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class WeaponChangedSignal : Signal<WeaponChangedSignal.Data>
    {
        public class Trigger : TriggerBase {}
        
        public struct Data
        {
            public Unit Unit;
        }
    }
}
