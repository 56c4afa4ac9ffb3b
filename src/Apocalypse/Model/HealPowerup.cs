/*
 * Heals a unit by Power as a fraction of its maximum hit points, converted to float, and returns
 * what Heal reports; with Power 0.5 and 300 max HP it requests 150.
 */
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;

namespace Apocalypse.Model
{
    public class HealPowerup : PossibleDotEffectPowerup
    {
        public HealPowerup(PowerupConfig config) : base(config)
        {
        }

        public override float ApplyWithPossibleDotEffect(Unit unit)
        {
            var result = unit.Heal(unit.MaxHitPoints.ToFloat()*Power);
            return result;
        }

        public override void Clear(Unit unit)
        {
        }
    }
}
