/*
 * Swaps a unit's weapon in a single step, announces the change through WeaponChangedSignal, then
 * reports itself complete.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Commands.Entity
{
    /// <summary>
    /// Command that set changes weapon to the unit. This commands adds into commandProcessor when player click on
    /// a weapon indicator.
    /// </summary>
    public class ChangeUnitWeaponCommand : GameCommand
    {
        /// <summary>
        /// The trigger is injected; only the unit and the weapon are passed through Factory.
        /// </summary>
        private readonly WeaponChangedSignal.Trigger _weaponChangedTrigger;

        public readonly Unit Unit;
        public readonly Weapon NewWeapon;

        public ChangeUnitWeaponCommand(Unit unit, Weapon newWeapon, WeaponChangedSignal.Trigger weaponChangedTrigger)
        {
            Unit = unit;
            NewWeapon = newWeapon;
            _weaponChangedTrigger = weaponChangedTrigger;
        }

        protected override GameCommandStatus PerformStep()
        {
            // The weapon is assigned before the signal fires, so listeners reading Unit.Weapon get
            // the new value. The signal data carries only the unit.
            Unit.Weapon.Value = NewWeapon;
            _weaponChangedTrigger.Fire(new WeaponChangedSignal.Data
            {
                Unit = Unit
            });
            
            // Single-shot command: it finishes on the first step it is given.
            return GameCommandStatus.Complete;
        }

        public override void Dispose()
        {
        }

        public class Factory : Factory<Unit, Weapon, ChangeUnitWeaponCommand>
        {
        }
    }
}
