/*
 * Supplies 2D caster colliders and ray hits to the lighting code for the XY axis only, and any
 * other axis throws InvalidOperationException. GetColliders scans the scene for box, polygon,
 * circle and edge 2D colliders on every call and wraps each one in its matching caster class.
 * GetRaycastPoint casts a 2D physics ray through the profiled wrapper.
 */
namespace Light2D.Core
{
    using Apocalypse.NetClient.Metrics;
    using Apocalypse.View.Profiler;
    using Services.Utils;
    using UnityEngine;

    [ExecuteInEditMode]
    public class DefaultColliderProvider2D : ProfiledMonoBehaviour, IColliderProvider
    {
        static readonly MetricsMetaFactory MetricsFactory = new MetricsMetaFactory(typeof(DefaultColliderProvider2D).Name, "method");

        public bool Enabled { get; private set; }

        public ICasterCollider[] GetColliders(Vector2 position, DynamicLight.AxisType axis, float radius, LayerMask layer)
        {
            if (axis != DynamicLight.AxisType.XY) throw new System.InvalidOperationException("Only XY axis are supported");

            // Each call runs four full scene searches, so the cost grows with the number of
            // objects in the scene.
            BoxCollider2D[] boxColliders = FindObjectsOfType(typeof(BoxCollider2D)) as BoxCollider2D[];
            PolygonCollider2D[] polyColliders = FindObjectsOfType(typeof(PolygonCollider2D)) as PolygonCollider2D[];
            CircleCollider2D[] circleColliders = FindObjectsOfType(typeof(CircleCollider2D)) as CircleCollider2D[];
            EdgeCollider2D[] edgeColliders = FindObjectsOfType(typeof(EdgeCollider2D)) as EdgeCollider2D[];

            // The array is sized to the exact total and filled in the order box, polygon, circle,
            // edge. counter carries the next free slot across the loops, so 2 boxes and 1 circle
            // fill slots 0–1 and then slot 2.
            var colliders = new ICasterCollider[boxColliders.Length + polyColliders.Length + circleColliders.Length + edgeColliders.Length];

            var counter = 0;

            for (int i = 0; i < boxColliders.Length; i++)
            {
                colliders[counter++] = new BoxCasterCollider(boxColliders[i], axis);
            }
            for (int i = 0; i < polyColliders.Length; i++)
            {
                colliders[counter++] = new PolygonCasterCollider(polyColliders[i], axis);
            }
            for (int i = 0; i < circleColliders.Length; i++)
            {
                // Circle points are computed from this component's own transform position, not
                // from the position argument.
                colliders[counter++] = new CircleCasterCollider(circleColliders[i], transform.position, axis);
            }
            for (int i = 0; i < edgeColliders.Length; i++)
            {
                colliders[counter++] = new EdgeCasterCollider(edgeColliders[i], axis);
            }

            return colliders;
        }

        public Vector2 GetRaycastPoint(Vector2 positionFrom, Vector2 positionTo, DynamicLight.AxisType axis, float distance, LayerMask layer)
        {
            if (axis != DynamicLight.AxisType.XY) throw new System.InvalidOperationException("Only XY axis are supported");

            // The ray points toward positionTo, but its length is capped at distance. The depth
            // range is unbounded.
            var hit = ProfiledPhysics.Raycast2D("DefaultColliderProvider2D.GetRaycastPoint", positionFrom, positionTo - positionFrom, distance, (int)layer, float.NegativeInfinity, float.PositiveInfinity);

            // When nothing is hit, positionTo itself is returned, so the caller always gets a
            // point.
            return hit ? hit.point : positionTo;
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
