/*
 * Recharges a human unit's energy by Power as a fraction of its maximum cap and returns what
 * RechargeEnergy reports; any other unit gets nothing and 0. With cap 200 and Power 0.25, it
 * requests 50.
 */
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model
{
    public class EnergyPowerup : PossibleDotEffectPowerup
    {
        public EnergyPowerup(PowerupConfig config) : base(config)
        {
        }

        public override float ApplyWithPossibleDotEffect(Unit unit)
        {
            var humanUnit = unit as HumanUnit;
            if (humanUnit != null)
            {
                float totalEnergy = humanUnit.MaxEnergyCap * Power;
                var result = humanUnit.RechargeEnergy(totalEnergy);
                return result;
            }
            return 0;
        }

        public override void Clear(Unit unit)
        {
        }
    }
}
