/*
 * Zenject signal that carries a unit, the weapon being reloaded and the reload length measured in
 * ticks.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class ReloadWeaponStartedSignal: Signal<ReloadWeaponStartedSignal.Data>
    {
        public class Trigger : TriggerBase {}
        
        public struct Data
        {
            public Unit Unit;
            public Weapon Weapon;
            public int ReloadTicks;
        }
    }
}
