/*
 * Turns Unity colliders into caster shapes for the lighting code. Each class works out outline
 * points in the collider's local space and passes them to the TransformCasterCollider base,
 * together with the transform, the layer, a caster type and the axis. Boxes become four corners
 * read from world bounds while the object's rotation is cleared for a moment, so the corners
 * follow the box itself and not its rotated bounding box. Circles become two points found from a
 * given light position, and RecalcTan must be called with a new light position to refresh them.
 * Edge colliders pass their own point list through as a polygon.
 */
namespace Light2D.Core
{
    using System;
    using UnityEngine;

    public class BoxCasterCollider : TransformCasterCollider
    {
        public BoxCasterCollider(BoxCollider2D collider, DynamicLight.AxisType axis)
            : base(collider.transform, GetSquarePoints(collider), collider.gameObject.layer, CasterType.Box, axis)
        {
        }

        public BoxCasterCollider(BoxCollider collider, DynamicLight.AxisType axis)
            : base(collider.transform, GetSquarePoints3D(collider), collider.gameObject.layer, CasterType.Box, axis)
        {
        }

        private static Vector2[] GetSquarePoints3D(BoxCollider collider)
        {
            // The rotation is saved and set to identity so that collider.bounds, which is
            // axis-aligned in world space, fits the unrotated box. It is put back before
            // returning.
            var rot = collider.transform.rotation;
            collider.transform.rotation = Quaternion.identity;
            // Width and height hold the maximum x and z coordinates, not sizes, and the corner
            // code below reads them that way. The 3D z axis becomes the 2D y axis.
            var bounds = new Rect
            {
                x = collider.bounds.min.x,
                y = collider.bounds.min.z,
                width = collider.bounds.max.x,
                height = collider.bounds.max.z
            };

            // Corners run from the minimum: (minX,minY), (maxX,minY), (maxX,maxY), (minX,maxY).
            Vector2[] points = new Vector2[4];
            points[0].x = bounds.x;
            points[0].y = bounds.y;
            points[1].x = bounds.width;
            points[1].y = bounds.y;
            points[2].x = bounds.width;
            points[2].y = bounds.height;
            points[3].x = bounds.x;
            points[3].y = bounds.height;

            // Points are converted to local space while the rotation is still identity, so they
            // turn with the transform once the rotation is restored.
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = collider.transform.InverseTransformPoint(points[i]);
            }

            // Draws the outline in the scene view for one second.
            Debug.DrawLine(Utils.ToVector3(points[0]), Utils.ToVector3(points[1]), Color.blue, 1);
            Debug.DrawLine(Utils.ToVector3(points[1]), Utils.ToVector3(points[2]), Color.blue, 1);
            Debug.DrawLine(Utils.ToVector3(points[2]), Utils.ToVector3(points[3]), Color.blue, 1);
            Debug.DrawLine(Utils.ToVector3(points[3]), Utils.ToVector3(points[0]), Color.blue, 1);
            collider.transform.rotation = rot;

            return points;
        }

        // Get exact square points without rotation work
        private static Vector2[] GetSquarePoints(Collider2D collider)
        {
            float rot = collider.transform.eulerAngles.z;
            // The rotation is cleared only when it is non-zero, but it is always rebuilt at the
            // end from the saved z angle.
            if (Math.Abs(rot) > float.Epsilon)
            {
                collider.transform.eulerAngles = Vector3.zero;
            }

            Rect bounds = new Rect
            {
                x = collider.bounds.min.x,
                y = collider.bounds.min.y,
                width = collider.bounds.max.x,
                height = collider.bounds.max.y
            };
            
            Vector2[] points = new Vector2[4];
            points[0].x = bounds.x;
            points[0].y = bounds.y;
            points[1].x = bounds.width;
            points[1].y = bounds.y;
            points[2].x = bounds.width;
            points[2].y = bounds.height;
            points[3].x = bounds.x;
            points[3].y = bounds.height;

            for (int i = 0; i < points.Length; i++)
            {
                points[i] = collider.transform.InverseTransformPoint(points[i]);
            }

            collider.transform.eulerAngles = new Vector3(0, 0, rot);
            return points;
        }
    }

    public class CircleCasterCollider : TransformCasterCollider
    {
        /// <summary>
        /// Kept so that RecalcTan can recompute the points after construction.
        /// </summary>
        private readonly CircleCollider2D _collider;

        /// <summary>
        /// Replaces Points with the two points for the new light position, because they depend on
        /// where the light is.
        /// </summary>
        public void RecalcTan(Vector2 position)
        {
            Points = GetCirclePoints(_collider, position);
        }

        public CircleCasterCollider(CircleCollider2D collider, Vector2 position, DynamicLight.AxisType axis)
            : base(collider.transform, GetCirclePoints(collider, position), collider.gameObject.layer, CasterType.Circle, axis)
        {
            _collider = collider;
        }

        private static Vector2[] GetCirclePoints(CircleCollider2D collider, Vector2 lightSource)
        {
            // Only the x scale is applied, and the radius is enlarged by 0.01%.
            float radius = collider.radius * collider.transform.localScale.x * 1.0001f;
            Vector2 center = collider.transform.position;

            Vector2 toCenter = center - lightSource;
            float centerAngle = Mathf.Atan2(toCenter.y, toCenter.x);
            float distance = toCenter.magnitude;
            // Example: radius 1 at x scale 2 gives 2.0002. With the light at (0,0) and the centre
            // at (4,0), centerAngle is 0, distance is 4 and halfAngle is asin(0.50005), about 30°.
            // If distance is below the radius, the ratio exceeds 1 and Asin returns NaN.
            float halfAngle = Mathf.Asin(radius / distance);
            float firstAngle = centerAngle - halfAngle;
            float secondAngle = centerAngle + halfAngle;

            // Each point lies at the centre's distance from the light, along one of the two
            // angles. In the example above that is about (3.46, ±2.0).
            Vector2 first = new Vector2(Mathf.Cos(firstAngle), Mathf.Sin(firstAngle));
            first.Normalize();
            first *= distance;
            first += lightSource;

            Vector2 second = new Vector2(Mathf.Cos(secondAngle), Mathf.Sin(secondAngle));
            second.Normalize();
            second *= distance;
            second += lightSource;

            Vector2[] points = new Vector2[2];
            points[0] = collider.transform.InverseTransformPoint(first);
            points[1] = collider.transform.InverseTransformPoint(second);
            return points;
        }
    }

    public class EdgeCasterCollider : TransformCasterCollider
    {
        /// <summary>
        /// The edge's point list is passed unchanged and treated as a polygon.
        /// </summary>
        public EdgeCasterCollider(
            EdgeCollider2D collider,
            DynamicLight.AxisType axis)
            : base(collider.transform, collider.points, collider.gameObject.layer, CasterType.Polygon, axis)
        {
        }
    }
}
