/*
 * Links a bullet collider to the navigation obstacle it belongs to.
 */
namespace Apocalypse.Navigation
{
    public interface IBulletCollider
    {
        INavObstacle Obstacle { get; }
        
    }

}
