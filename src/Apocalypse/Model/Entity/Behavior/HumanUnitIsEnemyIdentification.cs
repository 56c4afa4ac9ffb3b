using Zenject;

namespace Apocalypse.Model.Entity.Behavior
{
    /// <summary>
    /// A robot's usual check: human units are its enemies.
    /// </summary>
    public class HumanUnitIsEnemyIdentification : IFriendOrFoeIdentification
    {
        public bool IsEnemy(GameEntity entity)
        {
            return entity is HumanUnit;
        }

        public class Factory : Factory<Unit, HumanUnitIsEnemyIdentification>
        {
        }
    }
}
