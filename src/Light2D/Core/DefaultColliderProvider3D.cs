/*
 * Supplies 3D caster colliders and ray hits for the XZ axis only, and any other axis throws
 * InvalidOperationException. GetColliders searches the scene for box, mesh, sphere and capsule
 * colliders, sizes its result by all four counts, and converts box colliders into
 * BoxCasterCollider instances. GetRaycastPoint lifts the 2D points into 3D, casts a physics ray
 * through the profiled wrapper, and maps the hit back to 2D.
 */
namespace Light2D.Core
{
    using Apocalypse.NetClient.Metrics;
    using Apocalypse.View.Profiler;
    using Services.Utils;
    using UnityEngine;

    [ExecuteInEditMode]
    public class DefaultColliderProvider3D : ProfiledMonoBehaviour, IColliderProvider
    {
        static readonly MetricsMetaFactory MetricsFactory = new MetricsMetaFactory(typeof(DefaultColliderProvider3D).Name, "method");

        /// <summary>
        /// Mirrors the MonoBehaviour enabled flag.
        /// </summary>
        public bool Enabled { get { return enabled; } }

        public ICasterCollider[] GetColliders(Vector2 position, DynamicLight.AxisType axis, float radius, LayerMask layer)
        {
            if (axis != DynamicLight.AxisType.XZ) throw new System.InvalidOperationException("Only XZ axis are supported");

            BoxCollider[] boxColliders = FindObjectsOfType(typeof(BoxCollider)) as BoxCollider[];
            MeshCollider[] meshColliders = FindObjectsOfType(typeof(MeshCollider)) as MeshCollider[];
            SphereCollider[] sphereColliders = FindObjectsOfType(typeof(SphereCollider)) as SphereCollider[];
            CapsuleCollider[] capsuleColliders = FindObjectsOfType(typeof(CapsuleCollider)) as CapsuleCollider[];

            var colliders = new ICasterCollider[boxColliders.Length + meshColliders.Length + sphereColliders.Length + capsuleColliders.Length];

            // counter is the next free slot in the result, starting at 0.
            var counter = 0;

            for (int i = 0; i < boxColliders.Length; i++)
            {
                colliders[counter++] = new BoxCasterCollider(boxColliders[i], axis);
            }
            return colliders;
        }

        public Vector2 GetRaycastPoint(Vector2 positionFrom, Vector2 positionTo, DynamicLight.AxisType axis, float distance, LayerMask layer)
        {
            if (axis != DynamicLight.AxisType.XZ) throw new System.InvalidOperationException("Only XZ axis are supported");

            // Both ends are converted with Utils.ToVector3 so that the ray can use 3D physics.
            var from = Utils.ToVector3(positionFrom);
            var to = Utils.ToVector3(positionTo);
            RaycastHit hit;
            // The ray runs toward positionTo but is capped at distance. Triggers follow the
            // project-wide query setting through UseGlobal.
            bool collided = ProfiledPhysics.Raycast3D("DefaultColliderProvider3D.GetRaycastPoint", from, to - from, out hit, distance, (int)layer, QueryTriggerInteraction.UseGlobal);
            // The hit point is converted back with Utils.ToVector2. When nothing is hit,
            // positionTo is returned unchanged.
            return collided ? Utils.ToVector2(hit.point) : positionTo;
        }

        public void AddCollider(ICasterCollider casterCollider)
        {
        }

        public bool RemoveCollider(ICasterCollider casterCollider)
        {
            return true;
        }

        public void SetNavigationArea(Apocalypse.Model.WorldRect navRect)
        {

        }
    }
}
