/*
 * Picks movement destinations for a bot unit: either a spot from which it can shoot its target, or
 * a spot out of every enemy's range to retreat to. Both searches sample random points, snap each
 * one onto the navigation model using the unit's move-blocker flags, and test it; the attack
 * search also checks the line of fire with BulletRaycaster. Initialize must run first, because it
 * stores the unit, its target and the list of enemy human units that IsSafePlace scans. The nested
 * Factory builds a fresh instance per request, so this per-unit state is not shared.
 */
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
    public class BotPositionChooser
    {
        private readonly NavModel _navModel;
        private readonly World _world;
        private readonly ActiveBotSettings _botSettings;
        private readonly UnitAlianceManager _unitAlianceManager;
        /// <summary>
        /// Human units whose alliance differs from the unit's, collected once when Initialize runs.
        /// </summary>
        private List<HumanUnit> _possibleTargets;
        private Unit _unit;
        private Unit _target;
        private readonly BulletRaycaster _bulletRaycaster;

        public BotPositionChooser(NavModel navModel, World world, ActiveBotSettings botSettings, UnitAlianceManager unitAlianceManager, BulletRaycaster bulletRaycaster)
        {
            _navModel = navModel;
            _world = world;
            _botSettings = botSettings;
            _unitAlianceManager = unitAlianceManager;
            _bulletRaycaster = bulletRaycaster;
        }
        
        public void Initialize(Unit unit, Unit target)
        {
            _unit = unit;
            _target = target;
            _possibleTargets = new List<HumanUnit>();
            for (int i = 0; i < _world.HumanUnits.Count; i++)
            {
                var humanUnit = _world.HumanUnits[i];
                if (_unitAlianceManager.GetAliance(humanUnit) != _unitAlianceManager.GetAliance(_unit))
                {
                    _possibleTargets.Add(humanUnit);
                }
            }
        }

        public WorldPosition ChooseAttackDestination()
        {
            var thresholdRangeSqr = _botSettings.EnemyRangeUnderstandEnemyGoesToMe * _botSettings.EnemyRangeUnderstandEnemyGoesToMe;
            // The enemy counts as approaching when its destination lies within the threshold of
            // either where this unit is going or where it stands; comparing squared distances
            // avoids a square root.
            var isEnemyGoesToMe = WorldPosition.DistanceSqr(_target.Destination, _unit.Destination) < thresholdRangeSqr ||
                                  WorldPosition.DistanceSqr(_target.Destination, _unit.Position.Value) < thresholdRangeSqr;
            if (isEnemyGoesToMe)
            {
                // When approached, the bot sidesteps to a random point within the configured
                // radius around itself instead of searching for an attack spot.
                var vector2Offset = UnityEngine.Random.insideUnitCircle * _botSettings.EnemyTakeRandomPositionWhenEnemyGoesToMe;
                var vector3Offset = WorldPosition.FromVector2(vector2Offset);
                var possibleDestination = _unit.Position.Value + vector3Offset;
                var clampedPosition = _navModel.ClampPosition(possibleDestination, _unit.MoveBlockerFlags);
                return clampedPosition;
            }
            
            var worldAttackPointInVector2 = _target.Destination.ToVector2();
            var worldAttackPointVector3 = _target.Destination.ToVector3();
            var unitWeaponAttackDistance = _unit.Weapon.Value.AttackDistance.Value;
            var minAttackShiftDistance = _botSettings.EnemyChooseMinDistanceToAttack;
            // The outer edge of the sampling ring is the weapon range minus a configured
            // grid-correction margin.
            var maxAttackShiftDistance = unitWeaponAttackDistance - _botSettings.EnemyMaxDistanceToAttackCorrectingGrid;
            var unsuccessfulAttempts = new List<WorldPosition>();
            for (int i = 0; i < _botSettings.EnemyAttemptsToFindGoodPlaceToAttack; i++)
            {
                var attackRelativeDirection = UnityEngine.Random.insideUnitCircle;
                // Gives a random direction whose length lies between min and max, spread by the
                // sample's distance from the circle center; e.g. min 2, max 8 and a sample of
                // magnitude 0.5 give a shift of 5.
                var attackShiftDirection = attackRelativeDirection.normalized * (minAttackShiftDistance + attackRelativeDirection.magnitude * (maxAttackShiftDistance - minAttackShiftDistance));
                var attackDestination = worldAttackPointInVector2 + attackShiftDirection;

                var possibleUnitDestination = _navModel.ClampPosition(WorldPosition.FromVector2(attackDestination), _unit.MoveBlockerFlags);
                var possibleUnitDestinationVector3 = possibleUnitDestination.ToVector3();
                var directionToAttack = worldAttackPointVector3 - possibleUnitDestinationVector3;
                // Line of fire is tested from the snapped spot toward the target's destination
                // over the weapon's range; no hit, or a first hit on the target, counts as clear,
                // and anything else rejects the spot.
                var hit = _bulletRaycaster.RaycastBullet(possibleUnitDestinationVector3, directionToAttack, unitWeaponAttackDistance, false);
                var enitityTransform = hit?.transform;
                var isAttackDestinationSafe = enitityTransform == null || _bulletRaycaster.GetIfEnity(enitityTransform) == _target;
                if (isAttackDestinationSafe)
                {
                    if (IsSafePlace(possibleUnitDestination))
                    {
                        return possibleUnitDestination;
                    }    
                    
                    // A clear spot that enemies can reach is kept as a fallback; only the first
                    // such spot is ever returned.
                    unsuccessfulAttempts.Add(possibleUnitDestination);
                }
            }

            if (unsuccessfulAttempts.Count > 0)
            {
                return unsuccessfulAttempts[0];
            }
            
            // When no clear spot is found, the bot heads straight for the target's destination.
            return _target.Destination;
        }

        public WorldPosition? ChooseRetreatDestination()
        {
            var targetPosition = _target.Position.Value.ToVector2();
            var unitPosition = _unit.Position.Value.ToVector2();
            var retreatVector = unitPosition - targetPosition;
            var retreatVectorDirection = retreatVector.normalized;
            // maximum linear weapon flight distance from unit position
            // if target moves - it is not exact enemy's next position, but since
            // we choose point far away, it is still pretty accurate
            var retreatVectorInAimingDistance = retreatVectorDirection * _target.Weapon.Value.AttackDistance.BaseValue;
            // The search disc lies past the unit on the side away from the target. Its center sits
            // at the target's base weapon range times a center factor, and its radius is that
            // range times a radius factor; e.g. range 10 with factors 1.5 and 0.5 gives a disc of
            // radius 5 centered 15 units from the target.
            var retreatSearchCenterPoint = targetPosition + retreatVectorInAimingDistance * _botSettings.RetreatCenterToSearchRelativeToAttackVector;
            var searchRadius = retreatVectorInAimingDistance.magnitude * _botSettings.RetreatRadiusToSearchRelativeToAttackVector;
            for (int i = 0; i < _botSettings.RetreatAttemptsToFindSafePlace; i++)
            {
                var randomInsideDisc = Random.insideUnitCircle * searchRadius;
                var searchDestination = retreatSearchCenterPoint + randomInsideDisc;
                var possibleUnitDestination = _navModel.ClampPosition(WorldPosition.FromVector2(searchDestination), _unit.MoveBlockerFlags);
                if (IsSafePlace(possibleUnitDestination))
                {
                    return possibleUnitDestination;
                }    
            }

            // Null tells the caller that no attempt found a spot outside every living enemy's
            // range.
            return null;
        }

        private bool IsSafePlace(WorldPosition possibleDestination)
        {
            var isSafePlaceEnough = true;
            for (int i = 0; i < _possibleTargets.Count; i++)
            {
                var enemy = _possibleTargets[i];
                // Enemies with zero lives are skipped, so they never make a spot unsafe.
                if (enemy.LifeCount.Value == 0)
                {
                    continue;
                }

                // A single living enemy whose base weapon range reaches the spot makes it unsafe,
                // so the loop stops early.
                if (WorldPosition.IsInRange(enemy.Position.Value, possibleDestination, enemy.Weapon.Value.AttackDistance.BaseValue))
                {
                    isSafePlaceEnough = false;
                    break;
                }
            }

            return isSafePlaceEnough;
        }

        /// <summary>
        /// Zenject factory that holds the shared services, so each Create call returns a separate
        /// chooser with its own unit, target and enemy-list fields.
        /// </summary>
        public class Factory : IFactory<BotPositionChooser>
        {
            private readonly NavModel _navModel;
            private readonly World _world;
            private readonly ActiveBotSettings _botSettings;
            private readonly UnitAlianceManager _unitAlianceManager;
            private readonly BulletRaycaster _bulletRaycaster;

            public Factory(NavModel navModel, World world, ActiveBotSettings botSettings, UnitAlianceManager unitAlianceManager, BulletRaycaster bulletRaycaster)
            {
                _navModel = navModel;
                _world = world;
                _botSettings = botSettings;
                _unitAlianceManager = unitAlianceManager;
                _bulletRaycaster = bulletRaycaster;
            }
            
            public BotPositionChooser Create()
            {
                return new BotPositionChooser(_navModel, _world, _botSettings, _unitAlianceManager, _bulletRaycaster);
            }
        }
    }
}
