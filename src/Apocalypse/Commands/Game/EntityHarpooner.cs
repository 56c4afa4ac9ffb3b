/*
 * Advances one harpoon effect by one fixed tick and applies the damage from that step. With no
 * hooked entity, the actor is pulled toward the hook point along effect.Forward. With a hooked
 * unit, that unit is dragged back toward the actor along the opposite direction. Before each move,
 * DamageAndCheckUnitCanMoveTo hits obstacles and units at the destination and decides whether the
 * move may happen; a refusal completes the effect. All state carried between ticks lives on the
 * EffectInfo: HarpoonState, HookPosition, LastPositionOfHookedEntity and TouchedEntities.
 */
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.Navigation.Core;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.Game
{
    /// <summary>
    /// Class for processing harpoon effect on single tick
    /// </summary>
    public class EntityHarpooner
    {
        private readonly NavigationTools _navigationTools;
        private readonly NavModel _navModel;
        private readonly NavigationGridHandler _navGridHandler;
        private readonly World _world;
        private readonly GameTime _gameTime;
        private readonly MovementProperties _movementProperties;
        private readonly ObstacleDamager _obstacleDamager;
        private readonly HitController _hitController;
        private readonly UnitAlianceManager _unitAlianceManager;

        /// <summary>
        /// Shared by every harpoon hit. Dodge, geometry buffs and push handling are switched off,
        /// so the damage lands as given.
        /// </summary>
        private readonly HitSettings _unitDamageSettings = new HitSettings()
        {
            IgnoreGeometryBuffs = true, 
            IgnorDodge = true, 
            NoPushLogic = true
        };

        /// <summary>
        /// Radius of the small explosion used to damage a blocking obstacle at its rect center.
        /// </summary>
        private float _obstacleDamageRadius = 0.1f;

        public EntityHarpooner(NavigationTools navigationTools,
            NavModel navModel,
            NavigationGridHandler navGridHandler,
            World world,
            GameTime gameTime,
            MovementProperties movementProperties,
            ObstacleDamager obstacleDamager,
            HitController hitController,
            UnitAlianceManager unitAlianceManager)
        {
            _navigationTools = navigationTools;
            _navModel = navModel;
            _navGridHandler = navGridHandler;
            _world = world;
            _gameTime = gameTime;
            _movementProperties = movementProperties;
            _obstacleDamager = obstacleDamager;
            _hitController = hitController;
            _unitAlianceManager = unitAlianceManager;
        }

        public void ProcessStep(HarpoonEffectCommand.EffectInfo effect)
        {
            Unit sourceUnit = effect.Actor;

            if (effect.HookedEntity == null)
            {
                float vectorLen = (effect.HookedPosition - sourceUnit.Position.Value).Magnitude;
                // The step is tick time times speed, clamped to the remaining distance so the unit
                // never overshoots. For example, 0.05 s at speed 20 gives 1.0, but with 0.4 left
                // it moves 0.4. The direction is always effect.Forward and is not recomputed from
                // the remaining vector.
                float dLen = _gameTime.ConstantTickTime * effect.Speed;
                dLen = Mathf.Min(dLen, vectorLen);

                WorldPosition nextPosition = sourceUnit.Position.Value + effect.Forward * dLen;

                if (DamageAndCheckUnitCanMoveTo(sourceUnit, nextPosition, effect))
                {
                    sourceUnit.MoveTo(nextPosition, _navigationTools, _navModel);
                }
                else
                {
                    effect.HarpoonState.Value = HarpoonEffectCommand.EffectInfo.State.Completed;
                }
            }
            else
            {
                Unit hookedUnit = (Unit) effect.HookedEntity;

                // The position stored at the end of the previous step already includes this pull.
                // A squared drift above 0.05 (about 0.22 units) therefore means something else
                // moved the hooked unit, which releases it and ends the effect.
                if (effect.LastPositionOfHookedEntity != null && WorldPosition.DistanceSqr(effect.LastPositionOfHookedEntity.Value, hookedUnit.Position.Value) > 0.05f)
                {
                    _movementProperties.SetUnitCanMove(hookedUnit, true);
                    effect.HarpoonState.Value = HarpoonEffectCommand.EffectInfo.State.Completed;
                    return;
                }

                float vectorLen = (sourceUnit.Position.Value - hookedUnit.Position.Value).Magnitude;
                float dLen = _gameTime.ConstantTickTime * effect.Speed;
                dLen = Mathf.Min(dLen, vectorLen);

                WorldPosition nextPosition = hookedUnit.Position.Value - effect.Forward * dLen;

                // Pulling stops once the two circles touch (distance no more than the sum of
                // radii) or the destination is refused. Either case completes the effect.
                if (vectorLen > hookedUnit.Radius + sourceUnit.Radius && DamageAndCheckUnitCanMoveTo(hookedUnit, nextPosition, effect))
                {
                    hookedUnit.MoveTo(nextPosition, _navigationTools, _navModel);
                    effect.HookPosition.Value = nextPosition;
                    // Movement is disabled on every successful pull step and re-enabled on each
                    // path that completes the effect.
                    _movementProperties.SetUnitCanMove(hookedUnit, false);
                }
                else
                {
                    effect.HarpoonState.Value = HarpoonEffectCommand.EffectInfo.State.Completed;
                    _movementProperties.SetUnitCanMove(hookedUnit, true);
                    if (_unitAlianceManager.GetAliance(hookedUnit) != _unitAlianceManager.GetAliance(sourceUnit))
                    {
                        // The final hit on arrival goes only to a unit of another alliance. Damage
                        // is truncated to int and used as both range bounds, so the amount is
                        // fixed.
                        _hitController.Hit(sourceUnit, hookedUnit, new Data.IntRange((int) effect.Damage, (int) effect.Damage), _unitDamageSettings);
                    }
                }
                // Recorded after the move so the drift check on the next tick compares against
                // where this code left the unit.
                effect.LastPositionOfHookedEntity = hookedUnit.Position.Value;
            }

        }

        /// <summary>
        /// Returns whether the unit may step to worldPosition, and deals the damage caused by
        /// trying. Obstacles are checked first, then drones, then humans. Only the first
        /// overlapping unit found is handled in a given call.
        /// </summary>
        private bool DamageAndCheckUnitCanMoveTo(Unit unit, WorldPosition worldPosition, HarpoonEffectCommand.EffectInfo harpoonEffect)
        {
            GridPos gridPos = _navigationTools.WorldPositionToGridPos(worldPosition);

            INavObstacle navObstacle = _navGridHandler.GetObstacle(gridPos.X, gridPos.Y);
            INavOccupier navOccupier = _navGridHandler.GetOccupier(gridPos.X, gridPos.Y);
            if (navObstacle != null && navObstacle.Active)
            {
                bool isMoveBlocker = navObstacle.Flags.Match(NavPointFlags.MoveBlocker) ||
                                     navObstacle.Flags.Match(NavPointFlags.DoorMoveBlocker);

                if (isMoveBlocker)
                {
                    // Overlap is tested with the unit's current rect, not a rect at the
                    // destination. A blocker that does not overlap yet allows the move and skips
                    // the unit checks entirely.
                    bool isIntersection = unit.Rect.OverlapsRect(navObstacle.Rect);
                    if (isIntersection)
                    {
                        bool isBulletBlocker = navObstacle.Flags.Match(NavPointFlags.BulletBlocker);
                        if (!isBulletBlocker)
                        {
                            // A move blocker that does not block bullets gets 9999 damage and is
                            // moved through. A bullet-blocking one takes only the harpoon damage
                            // and stops the move.
                            DamageGeometry(9999, navObstacle.Rect.Center);
                            return true;
                        }
                        DamageGeometry(harpoonEffect.Damage, navObstacle.Rect.Center);
                        return false;
                    }
                    return true;
                }
            }

            // check drones
            for (int i = 0; i < _world.DroneUnits.Count; i++)
            {
                RobotUnit otherUnit = _world.DroneUnits[i];
                if (unit != otherUnit)
                {
                    float length = unit.Radius + otherUnit.Radius;
                    float distanceSqr = WorldPosition.DistanceSqr(worldPosition, otherUnit.Position.Value);
                    // The distance from the destination is squared and compared with the squared
                    // sum of radii. For example, radii 0.5 and 0.5 give 1.0, so a unit 0.9 away
                    // counts as touched.
                    if (distanceSqr < length * length)
                    {
                        DamageUnit(harpoonEffect, unit, otherUnit);
                        // Touching a unit does not block by itself. The move is refused only when
                        // the grid cell also holds an occupier other than the moving unit.
                        if (navOccupier != null && navOccupier != unit)
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }

            // check humans
            for (int i = 0; i < _world.HumanUnits.Count; i++)
            {
                HumanUnit otherUnit = _world.HumanUnits[i];
                if (unit != otherUnit)
                {
                    float length = unit.Radius + otherUnit.Radius;
                    float distanceSqr = WorldPosition.DistanceSqr(worldPosition, otherUnit.Position.Value);
                    if (distanceSqr < length * length)
                    {
                        DamageUnit(harpoonEffect, unit, otherUnit);
                        if (navOccupier != null && navOccupier != unit)
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// TouchedEntities makes each target take damage at most once per harpoon effect. Alliance
        /// is compared with the actor, but the hit is attributed to the moving unit, which is the
        /// actor itself in the unhooked mode.
        /// </summary>
        private void DamageUnit(HarpoonEffectCommand.EffectInfo harpoon, Unit hookedUnit, Unit targetUnit)
        {
            bool alreadyDamaged = harpoon.TouchedEntities.Contains(targetUnit);
            if (!alreadyDamaged)
            {
                harpoon.TouchedEntities.Add(targetUnit);
                Aliance actorAliance = _unitAlianceManager.GetAliance(harpoon.Actor);
                Aliance targetAliance = _unitAlianceManager.GetAliance(targetUnit);
                if (targetAliance != actorAliance)
                {
                    _hitController.Hit(hookedUnit, targetUnit, new Data.IntRange((int)harpoon.Damage, (int)harpoon.Damage), _unitDamageSettings);
                }
            }

        }

        private void DamageGeometry(float damage, WorldPosition worldPosition)
        {
            // Damage is applied without interpolation, so every obstacle within the radius takes
            // the full amount.
            var explosionData = new Commands.Misc.ExplosionData()
            {
                InterpolateDamage = false,
                Damage = damage,
                Radius = _obstacleDamageRadius
            };

            _obstacleDamager.DamageObstacles(explosionData, worldPosition);
        }
    }
}
