/*
 * Scans the candidates and keeps the closest one, using the unit's visible range as the starting
 * bound.
 */
using System.Collections.Generic;
using Zenject;

namespace Apocalypse.Model.Entity.Behavior
{
    /// <summary>
    /// Picks the nearest candidate within the unit's visible range.
    /// </summary>
    public class HumanChooseTarget : ITargetSelector
    {
        private readonly Unit _unit;

        [Inject]
        public HumanChooseTarget(Unit unit)
        {
            _unit = unit;
        }

        public GameEntity Select(List<GameEntity> possibleTargets)
        {
            GameEntity nearest = null;
            // Starting the bound at the visible range rejects every farther target. An empty list,
            // or one with no target in range, returns null.
            var nearestDistance = _unit.VisibleRange.Value;
            foreach (var target in possibleTargets)
            {
                var distance = WorldPosition.Distance(_unit.Position.Value, target.Position.Value);
                // Using <= means a target exactly at the range limit qualifies, and a tie goes to
                // the later entry. With range 10 and distances 12, 7, 7, the third target is
                // picked.
                if (distance <= nearestDistance)
                {
                    nearest = target;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }

        public class Factory : Factory<Unit, HumanChooseTarget>
        {
        }
    }
}
