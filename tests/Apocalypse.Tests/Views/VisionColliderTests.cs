/*
 * Builds a VisionColliderPool in a container, takes colliders from it for wall casters, and probes
 * them with Physics2D raycasts masked to the vision layer. Taking a collider gives it the caster's
 * outline and position. Freeing it takes it out of the physics, and the freed collider is handed
 * out again to the next caster.
 */
using Apocalypse.Bootstrap;
using Apocalypse.Navigation;
using Light2D.Core;
using UnityEngine;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Views
{
    /// <summary>
    /// The colliders sight is checked against: a light caster's outline stands in the 2D physics
    /// on the caster's layer while it is taken from the pool.
    /// </summary>
    public class VisionColliderTests
    {
        /// <summary>
        /// The walls and the raycast masks both use this layer, so a hit can only come from a
        /// collider on it.
        /// </summary>
        private const int VisionLayer = 8;

        private static VisionColliderPool BuildPool()
        {
            // Bound as MiscPrefabs and GameInstaller bind them.
            var container = new DiContainer();
            var prefab = new GameObject("VisionCollider").AddComponent<VisionCollider>();
            // Instances made from the inactive prefab start inactive, so a collider joins the
            // physics only once it is taken.
            prefab.gameObject.SetActive(false);
            container.BindFactory<VisionCollider, VisionCollider.Factory>().FromPrefab(prefab.gameObject);
            // AsTransient gives each pool a new GameObject named VisionColliders of its own.
            container.Bind<GameObject>().FromGameObject().WithGameObjectName("VisionColliders").AsTransient()
                .WhenInjectedInto<VisionColliderPool>();
            InjectionUtils.ToSingleWithAllInterfaces<VisionColliderPool>(container);
            return container.Resolve<VisionColliderPool>();
        }

        private static ICasterCollider Wall(float x)
        {
            var wall = new GameObject("Wall");
            wall.transform.position = new Vector3(x, 0f, 0f);
            wall.layer = VisionLayer;
            // The caster wraps a default PolygonCollider2D, whose near edge lies half a unit from
            // the wall's position.
            var caster = new PolygonCasterCollider(wall.AddComponent<PolygonCollider2D>(), DynamicLight.AxisType.XY);
            // Only the vision collider may stand in the physics.
            wall.SetActive(false);
            return caster;
        }

        [Fact]
        public void TakenColliderStopsSightAtTheCastersOutlineUntilFreed()
        {
            var pool = BuildPool();
            var vision = pool.GetObject(Wall(4f));

            var hit = Physics2D.Raycast(Vector2.zero, Vector2.right, 10f, 1 << VisionLayer);
            Assert.Same(vision.GetCollider2D(), hit.collider);
            // The wall is centred at 4 and its near edge is half a unit closer, so the hit lands
            // at 3.5.
            Assert.Equal(3.5f, hit.point.x, 3);

            pool.FreeObject(vision);
            // After FreeObject the same ray hits nothing on the layer, so the collider has left
            // the physics.
            Assert.False(Physics2D.Raycast(Vector2.zero, Vector2.right, 10f, 1 << VisionLayer));
        }

        [Fact]
        public void FreedColliderIsTakenAgainForTheNextCaster()
        {
            var pool = BuildPool();
            var first = pool.GetObject(Wall(4f));
            pool.FreeObject(first);

            var second = pool.GetObject(Wall(-6f));

            // The pool reuses the freed collider instead of creating a second one.
            Assert.Same(first, second);
            var hit = Physics2D.Raycast(Vector2.zero, Vector2.left, 10f, 1 << VisionLayer);
            // The wall is at -6 and the ray points left, so its near edge is at -5.5. That shows
            // the reused collider took the new caster's position.
            Assert.Equal(-5.5f, hit.point.x, 3);
        }
    }
}
