/*
 * Decides friend or foe by comparing the alliance the manager reports for each entity with the
 * alliance of the owning unit.
 */
using Apocalypse.Services.Entity;
using Zenject;

namespace Apocalypse.Model.Entity.Behavior
{
    /// <summary>
    /// Any other entity of another alliance than the unit's is an enemy.
    /// </summary>
    public class EnemyIdentificationBasedOnAliances : IFriendOrFoeIdentification
    {
        private readonly Unit _unit;
        private readonly UnitAlianceManager _alianceManager;

        [Inject]
        public EnemyIdentificationBasedOnAliances(Unit unit, UnitAlianceManager alianceManager)
        {
            _unit = unit;
            _alianceManager = alianceManager;
        }

        public bool IsEnemy(GameEntity entity)
        {
            // The unit itself is excluded first. Two entities that the manager places in the same
            // alliance are never enemies.
            return entity != _unit && _alianceManager.GetAliance(entity) != _alianceManager.GetAliance(_unit);
        }

        /// <summary>
        /// The factory takes the Unit, so each unit gets its own instance bound to it.
        /// </summary>
        public class Factory : Factory<Unit, EnemyIdentificationBasedOnAliances>
        {
        }
    }
}
