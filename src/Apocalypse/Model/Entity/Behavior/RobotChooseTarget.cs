using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using Zenject;

namespace Apocalypse.Model.Entity.Behavior
{
    /// <summary>
    /// Weighs the nearest candidate unit in visible range against the nearest core: the distances
    /// are multiplied by the unit and core navigation weights, and the unit is chosen only when it
    /// weighs less. Null means the robot heads for the core.
    /// </summary>
    public class RobotChooseTarget : ITargetSelector
    {
        private readonly Unit _unit;
        private readonly SelectTargetWeight _weights;
        private readonly World _world;

        [Inject]
        public RobotChooseTarget(Unit unit, SelectTargetWeight weights, World world)
        {
            _unit = unit;
            _weights = weights;
            _world = world;
        }

        public GameEntity Select(List<GameEntity> possibleTargets)
        {
            var position = _unit.Position.Value;
            GameEntity nearest = null;
            var nearestDistance = _unit.VisibleRange.Value;
            foreach (var target in possibleTargets)
            {
                var distance = WorldPosition.Distance(position, target.Position.Value);
                if (distance <= nearestDistance)
                {
                    nearest = target;
                    nearestDistance = distance;
                }
            }
            if (nearest == null)
                return null;

            var coreDistance = float.MaxValue;
            foreach (var core in _world.CoreUnits)
            {
                if (core.IsAlive.Value)
                    coreDistance = System.Math.Min(coreDistance, WorldPosition.Distance(position, core.Position.Value));
            }
            return nearestDistance * _weights.UnitNavigationWeight < coreDistance * _weights.CoreNavigationWeight ? nearest : null;
        }

        public class Factory : Factory<Unit, SelectTargetWeight, RobotChooseTarget>
        {
        }
    }
}
