/*
 * Decides whether a given game entity counts as an enemy.
 */
namespace Apocalypse.Model.Entity.Behavior
{
    public interface IFriendOrFoeIdentification
    {
        bool IsEnemy(GameEntity entity);
    }
}
