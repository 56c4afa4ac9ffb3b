/*
 * Pulls units toward a point. AddVacuumEffectSignal registers a unit, disables its own movement
 * and records its speed and end tick. Each step moves every registered unit one tick's distance
 * toward the center, unless the destination is blocked by a move-blocking obstacle or overlaps
 * another drone or human unit. When any unit of a VacuumEffect reaches its end tick, every unit of
 * that effect is released and hit for the effect's combined damage.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Apocalypse.Commands.Game
{
    public class VacuumEffectCommand : GameCommand
    {
        private readonly GameTime _gameTime;
        private readonly AddVacuumEffectSignal _addVacuumEffectSignal;
        private readonly World _world;
        private readonly NavigationTools _navigationTools;
        private readonly NavigationGridHandler _navGridHandler;
        private readonly NavModel _navModel;

        /// <summary>
        /// Keyed by entity, so each entity has at most one pull. A new signal for the same entity
        /// replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<GameEntity, VacuumInfo> _activeEffects = new Dictionary<GameEntity, VacuumInfo>();
        private readonly MovementProperties _movementProperties;
        private readonly HitController _hitController;
        private readonly HitSettings _hitSettings;

        public VacuumEffectCommand(GameTime gameTime, 
            AddVacuumEffectSignal addVacuumEffectSignal,
            World world,
            NavigationTools navigationTools,
            NavigationGridHandler navGridHandler,
            NavModel navModel,
            MovementProperties movementProperties,
            HitController hitController)
        {
            _gameTime = gameTime;
            _addVacuumEffectSignal = addVacuumEffectSignal;
            _world = world;
            _navigationTools = navigationTools;
            _navGridHandler = navGridHandler;
            _navModel = navModel;
            _movementProperties = movementProperties;
            _hitController = hitController;

            // The completion hit cannot crit, ignores dodge and geometry buffs, and uses no push
            // logic.
            _hitSettings = new HitSettings
            {
                IsCritPossible = false,
                IgnorDodge = true,
                NoPushLogic = true,
                IgnoreGeometryBuffs = true
            };

            _addVacuumEffectSignal.Event += OnAddVacuumEffectSignal;
        }

        public override void Dispose()
        {
            _addVacuumEffectSignal.Event -= OnAddVacuumEffectSignal;
        }

        private void OnAddVacuumEffectSignal(AddVacuumEffectSignal.Data data)
        {
            // Only units are tracked, which the cast to Unit in AffectEntity relies on.
            if (!(data.Entity is Unit))
                return;

            // For example, TimeToReachCenter 1.5 with ConstantTickTime 0.1 gives 15 ticks, so
            // EndTick is the current tick plus 15.
            var time = (int)(data.TimeToReachCenter / _gameTime.ConstantTickTime);
            var endTick = _gameTime.Tick + time;

            // The unit's own movement stays off until ParseCompletedEffects turns it back on.
            _movementProperties.SetUnitCanMove(data.Entity, false);
            var vacuumInfo = new VacuumInfo
            {
                Actor = data.Actor,
                Effect = data.Effect,
                Entity = data.Entity,
                EffectPosition = data.EffectPosition,
                Speed = data.Speed,
                EndTick = endTick,
            };

            _activeEffects[data.Entity] = vacuumInfo;
        }

        protected override GameCommandStatus PerformStep()
        {
            foreach (var pair in _activeEffects)
            {
                var entity = pair.Value;

                AffectEntity(entity);
            }

            ParseCompletedEffects();

            return GameCommandStatus.InProgress;
        }

        private void AffectEntity(VacuumInfo effect)
        {
            var unit = (Unit) effect.Entity;
            var difference = effect.EffectPosition - unit.Position.Value;
            // A unit already exactly at the center is not moved, and Normalized is not taken of a
            // zero vector.
            if (difference.SqrMagnitude == 0)
                return;

            // The step length is Speed × ConstantTickTime. For example, Speed 4 and tick 0.1 move
            // the unit 0.4 along the direction to the center.
            var velocity = difference.Normalized * effect.Speed * _gameTime.ConstantTickTime;
            var newPosition = unit.Position.Value + velocity;
            // A blocked move leaves the unit where it is this step, and it tries again next step.
            if (UnitCanMoveTo(unit, newPosition))
            {
                unit.MoveTo(newPosition, _navigationTools, _navModel);
            }
        }

        /// <summary>
        /// Rejects the position if the grid cell under it holds an active MoveBlocker obstacle, or
        /// if the unit's circle would overlap any other drone or human unit. For example, radii 0.5
        /// and 0.5 give a limit of 1 squared, so a squared distance of 0.81 blocks the move.
        /// </summary>
        private bool UnitCanMoveTo(Unit unit, WorldPosition worldPosition)
        {
            var gridPos = _navigationTools.WorldPositionToGridPos(worldPosition);
            var obstacle = _navGridHandler.GetObstacle(gridPos.X, gridPos.Y);
            if (obstacle != null && obstacle.Active && obstacle.Flags.Match(NavPointFlags.MoveBlocker))
                return false;

            for (var i = 0; i < _world.DroneUnits.Count; i++)
            {
                var robotUnit = _world.DroneUnits[i];
                if(unit == robotUnit)
                    continue;
                var distance = unit.Radius + robotUnit.Radius;
                var pathDistSqr = WorldPosition.DistanceSqr(worldPosition, robotUnit.Position.Value);
                var distSqr = distance * distance;
                if (pathDistSqr < distSqr)
                    return false;
            }

            for (var i = 0; i < _world.HumanUnits.Count; i++)
            {
                var humanUnit = _world.HumanUnits[i];
                if(unit == humanUnit)
                    continue;
                var distance = unit.Radius + humanUnit.Radius;
                var pathDistSqr = WorldPosition.DistanceSqr(worldPosition, humanUnit.Position.Value);
                var distSqr = distance * distance;
                if (pathDistSqr < distSqr)
                    return false;
            }

            return true;
        }

        private void ParseCompletedEffects()
        {
            // The first pass finds the VacuumEffect instances with at least one unit ending this
            // tick. The second pass gathers every unit under those effects, including units with a
            // later EndTick, grouped per effect, so all units of one effect complete together.
            var firstPassCompletedEffects = _activeEffects.Where(x => x.Value.EndTick == _gameTime.Tick).Select(x => x.Value.Effect).ToArray();
            var completedEffectGroups = _activeEffects.Where(x => firstPassCompletedEffects.Contains(x.Value.Effect)).GroupBy(x => x.Value.Effect).ToArray();

            foreach (var group in completedEffectGroups)
            {
                var key = group.Key;
                var damagePerUnit = key.DamageOnComplete;
                var totalUnits = group.Count();
                // The per-unit damage is multiplied by the group size and truncated, and each unit
                // receives the whole total. For example, 3 units at 12.5 each give 37 damage to
                // every one of them.
                var totalDamage = (int)(totalUnits * damagePerUnit);

                // Entries are removed here, after ToArray has already materialized the groups, so
                // the dictionary isn't changed while the queries read it.
                foreach (var value in group.Select(x => x.Value).ToArray())
                {
                    var entity = value.Entity;
                    _activeEffects.Remove(entity);
                    _movementProperties.SetUnitCanMove(entity, true);
                    var range = new IntRange(totalDamage, totalDamage);
                    // With zero total damage no hit is made, but the unit is still released and
                    // can move again.
                    if (totalDamage != 0)
                        _hitController.Hit(value.Actor, entity, range, _hitSettings);
                }
            }
        }

        /// <summary>
        /// State of one pull: the target, center, speed, end tick, and the effect and actor used
        /// for the completion hit.
        /// </summary>
        public class VacuumInfo
        {
            public GameEntity Entity;
            public WorldPosition EffectPosition;
            public float Speed;
            public int EndTick;
            public VacuumEffect Effect;
            public Unit Actor;
        }

        public class Factory : Factory<VacuumEffectCommand>
        {}
    }
}
