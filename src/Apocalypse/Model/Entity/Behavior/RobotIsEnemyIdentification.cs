/*
 * Marks as enemies every robot unit except the owning unit, whatever its alliance.
 */
using Zenject;

namespace Apocalypse.Model.Entity.Behavior
{
    /// <summary>
    /// A misidentifying robot's check: other robots are its enemies.
    /// </summary>
    public class RobotIsEnemyIdentification : IFriendOrFoeIdentification
    {
        private readonly Unit _unit;

        [Inject]
        public RobotIsEnemyIdentification(Unit unit)
        {
            _unit = unit;
        }

        public bool IsEnemy(GameEntity entity)
        {
            // The type test comes first, so any entity that is not a RobotUnit is never an enemy.
            return entity is RobotUnit && entity != _unit;
        }

        public class Factory : Factory<Unit, RobotIsEnemyIdentification>
        {
        }
    }
}
