/*
 * Builds and stores one target-selection behavior per unit, choosing its friend-or-foe rule and
 * its target selector from the unit's runtime type. Zenject injects the factories that create each
 * part of the strategy. RegisterUnit must run before GetBehavior, which throws
 * KeyNotFoundException for a unit that was never registered. Registering the same unit again
 * replaces its behavior with a newly built one.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Behavior;
using Zenject;

namespace Apocalypse.Services.Entity
{
    public class UnitBehaviorManager
    {
        private readonly SelectTargetStrategy.Factory _selectTargetStrategyFactory;
        private readonly EnemyIdentificationBasedOnAliances.Factory _enemyIdentificationBasedOnAliancesFactory;
        private readonly HumanUnitIsEnemyIdentification.Factory _humanIsEnemyIdentificationFactory;
        private readonly RobotChooseTarget.Factory _robotChooseTargetFactory;
        private readonly HumanChooseTarget.Factory _humanChooseTargetFactory;
        private readonly Dictionary<Unit, Behavior> _behaviors;

        [Inject]
        public UnitBehaviorManager(
            SelectTargetStrategy.Factory selectTargetStrategyFactory,
            HumanUnitIsEnemyIdentification.Factory humanIsEnemyIdentificationFactory,
            EnemyIdentificationBasedOnAliances.Factory enemyIdentificationBasedOnAliancesFactory,
            RobotChooseTarget.Factory robotChooseTargetFactory,
            HumanChooseTarget.Factory humanChooseTargetFactory
        )
        {
            _selectTargetStrategyFactory = selectTargetStrategyFactory;
            _humanIsEnemyIdentificationFactory = humanIsEnemyIdentificationFactory;
            _enemyIdentificationBasedOnAliancesFactory = enemyIdentificationBasedOnAliancesFactory;
            _robotChooseTargetFactory = robotChooseTargetFactory;
            _humanChooseTargetFactory = humanChooseTargetFactory;
            _behaviors = new Dictionary<Unit, Behavior>();
        }

        public void RegisterUnit(Unit unit)
        {
            // One strategy is created per registration and then filled in below according to the
            // unit's type.
            var selectTargetStrategy = _selectTargetStrategyFactory.Create();

            if (unit is HumanUnit)
            {
                selectTargetStrategy.FriendOrFoeIdentification = _enemyIdentificationBasedOnAliancesFactory.Create(unit);
                selectTargetStrategy.TargetSelector = _humanChooseTargetFactory.Create(unit);
            }
            else if (unit is CoreUnit)
            {
                // Core units get the same alliance-based identification and human-style target
                // selection as human units.
                selectTargetStrategy.FriendOrFoeIdentification = _enemyIdentificationBasedOnAliancesFactory.Create(unit);
                selectTargetStrategy.TargetSelector = _humanChooseTargetFactory.Create(unit);
            }
            else
            {
                // Every other unit is treated as a robot: it identifies humans as enemies and
                // chooses targets using its SelectTargetWeights. The cast throws
                // InvalidCastException for a unit that is not a RobotUnit.
                selectTargetStrategy.FriendOrFoeIdentification = _humanIsEnemyIdentificationFactory.Create(unit);
                selectTargetStrategy.TargetSelector = _robotChooseTargetFactory.Create(unit, ((RobotUnit)unit).SelectTargetWeights);
            }

            var behavior = new Behavior {SelectTargetStrategy = selectTargetStrategy};
            _behaviors[unit] = behavior;
        }


        public void Unregister(Unit unit)
        {
            // Removing a unit that is not present does nothing. Afterwards, GetBehavior for that
            // unit throws until the unit is registered again.
            _behaviors.Remove(unit);
        }

        public Behavior GetBehavior(Unit unit)
        {
            return _behaviors[unit];
        }
    }
}
