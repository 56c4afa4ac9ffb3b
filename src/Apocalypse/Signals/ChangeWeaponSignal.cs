/*
 * Zenject signal that carries a human unit and the weapon it should switch to.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class ChangeWeaponSignal : Signal<ChangeWeaponSignal.Data>
    {
        public class Trigger : TriggerBase {}
        
        public struct Data
        {
            public HumanUnit Unit;
            public Weapon NewWeapon;
        }
    }
}
