/*
 * Adapts a transform and a point list into an ICasterCollider. PolygonCasterCollider supplies a
 * PolygonCollider2D's points, layer and transform, with type Polygon.
 */
namespace Light2D.Core
{
    using UnityEngine;

    /// <summary>
    /// A caster fixed to a transform: its points are local to it and follow it when it moves.
    /// </summary>
    public class TransformCasterCollider : ICasterCollider
    {
        private readonly Transform _transform;

        public TransformCasterCollider(Transform transform, Vector2[] points, int layer, CasterType type, DynamicLight.AxisType axis)
        {
            _transform = transform;
            Points = points;
            Layer = layer;
            Type = type;
            Axis = axis;
        }

        /// <summary>
        /// Read from the transform on every access and passed through Utils.TranslateVector2Axis
        /// with Axis, so it follows movement without caching.
        /// </summary>
        public Vector2 Position => Utils.TranslateVector2Axis(_transform.position, Axis);
        public Quaternion Rotation => _transform.rotation;
        /// <summary>
        /// The setter is protected, so only a subclass can replace the point list after
        /// construction.
        /// </summary>
        public Vector2[] Points { get; protected set; }
        public int Layer { get; }
        public CasterType Type { get; }
        public DynamicLight.AxisType Axis { get; }

        public Vector2 TransformPoint(Vector2 position)
        {
            return Utils.TransformPoint(_transform, position, Axis);
        }
    }

    public class PolygonCasterCollider : TransformCasterCollider
    {
        public PolygonCasterCollider(PolygonCollider2D collider, DynamicLight.AxisType axis)
            : base(collider.transform, collider.points, collider.gameObject.layer, CasterType.Polygon, axis)
        {
        }
    }
}
