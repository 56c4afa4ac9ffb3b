/*
 * Applies explosion damage to destroyable walls and structures. DamageObstacles builds a range
 * from the center and radius and visits each level page the range overlaps. In each page, it
 * damages every wall and structure in range by the explosion's damage sampled at that object's
 * nearest point to the center.
 */
using System.Linq;
using Apocalypse.Commands.Misc;
using Apocalypse.Model;
using Apocalypse.Model.Spatial;
using JetBrains.Annotations;

namespace Apocalypse.Commands.UnitAction
{
    public class ObstacleDamager
    {
        [NotNull] private readonly World _world;

        public ObstacleDamager([NotNull] World world)
        {
            _world = world;
        }

        public void DamageObstacles(ExplosionData explosion, WorldPosition position)
        {
            var range = new WorldRange(position, explosion.Radius);
            var pages = _world.Level.EnumeratePagesForRange(range);
            foreach (var page in pages)
            {
                ProcessPage(page, range, explosion);
            }
        }

        private void ProcessPage(Page page, WorldRange range, ExplosionData explosion)
        {
            var geometry = page.EnumerateWallsInRange(range)
                .Select(wall => wall.Destroyable)
                .Concat<DestroyableObject>(page.EnumerateStructuresInRange(range).Select(structure => structure.Destroyable));

            foreach (var destroyable in geometry)
            {
                // Sampling at the nearest point means a large object whose edge is close to the
                // blast takes the damage for that edge, not for its center.
                var nearestPoint = destroyable.GetNearestPoint(range.Center);
                var sampledDamage = explosion.SampleDamage(range.Center, nearestPoint);
                destroyable.ApplyDamage(sampledDamage);
            }
        }
    }
}
