/*
 * Speeds a human unit's current weapon reload by its full reload ticks. It returns SpeedupReload's
 * result times 1/ConstantTickTime, so 30 with a 0.02 tick gives 1500. A unit that is not human, or
 * has no weapon, returns 0.
 */
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using UniRx;
using UniRx.Triggers;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Model
{
    public class ReloadPowerup : AbstractPowerup
    {
        private readonly GameTime _gameTime;

        public ReloadPowerup(PowerupConfig config, GameTime gameTime) : base(config)
        {
            _gameTime = gameTime;
        }

        public override float Apply(Unit unit)
        {
            var total = ApplyToHumanUnitSkills(unit as HumanUnit);
            return total;
        }

        private float ApplyToHumanUnitSkills(HumanUnit humanUnit)
        {
            if (humanUnit == null)
                return 0;
            Weapon weapon = humanUnit.Weapon.Value;
            if (weapon == null)
                return 0;
            var total = weapon.SpeedupReload(weapon.ReloadTicks)*(1f/_gameTime.ConstantTickTime);
            return total;
        }

        public override void Clear(Unit unit)
        {

        }
    }
}
