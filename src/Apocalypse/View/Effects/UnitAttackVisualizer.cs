/*
 * Shows a unit's shooting range as a circle labelled "Shoot", at the weapon's position with the
 * attack distance as radius. Both values are read once at construction, and the base receives
 * plain values, not the reactive properties.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Utils;

namespace Apocalypse.View.Effects
{
    using Zenject;

    public class UnitAttackVisualizer : CircleActionVisualizer<Model.Weapon>
    {
        [Inject]
        public UnitAttackVisualizer(Model.Weapon weapon)
            : base(weapon, "Shoot", weapon.Position.Value.ToVector3(), weapon.AttackDistance.Value)
        {
        }
    }
}
