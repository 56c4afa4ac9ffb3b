using System;
using System.Collections.Generic;
using Apocalypse.Data;
using UnityEngine;

namespace Apocalypse.Model {
    /// <summary>
    /// Circle on the world plane, the round sibling of WorldRect. Its edge counts as inside, so
    /// circles that only touch overlap, unlike rectangles.
    /// </summary>
    [Serializable]
    public struct WorldRange : IShape {
        [SerializeField] private WorldPosition _center;
        [SerializeField] private float _radius;

        public WorldRange(WorldPosition center, float radius) {
            _center = center;
            _radius = radius;
        }

        public WorldRange(float centerX, float centerY, float radius) : this(new WorldPosition(centerX, centerY), radius) {
        }

        public WorldPosition Center {
            get { return _center; }
        }

        public float Radius {
            get { return _radius; }
        }

        /// <summary>
        /// Centred on the points' bounding rectangle, with the radius reaching the farthest point;
        /// not always the smallest enclosing circle. No points give a zero circle at the origin.
        /// </summary>
        public static WorldRange BoundingPoints(IEnumerable<WorldPosition> points) {
            var center = WorldRect.BoundingPoints(points).Center;
            var radiusSqr = 0f;
            foreach (var point in points) {
                radiusSqr = Math.Max(radiusSqr, WorldPosition.DistanceSqr(center, point));
            }
            // Rounding may leave the root a hair short, which would drop the farthest point.
            var radius = Mathf.Sqrt(radiusSqr);
            return new WorldRange(center, radius * radius < radiusSqr ? MathF.BitIncrement(radius) : radius);
        }

        /// <summary>
        /// Same radius around a new centre.
        /// </summary>
        public WorldRange Move(WorldPosition center) {
            return new WorldRange(center, Radius);
        }

        /// <summary>
        /// Grows the radius by amount, e.g. radius 3 inflated by 0.5 gives 3.5.
        /// </summary>
        public WorldRange Inflate(float amount) {
            return new WorldRange(Center, Radius + amount);
        }

        public bool ContainsPoint(WorldPosition point) {
            return WorldPosition.IsInRange(point, Center, Radius);
        }

        /// <summary>
        /// True when the other circle lies wholly inside this one, edges touching included.
        /// </summary>
        public bool ContainsRange(WorldRange range) {
            return range.Radius <= Radius && WorldPosition.IsInRange(range.Center, Center, Radius - range.Radius);
        }

        public bool OverlapsRange(WorldRange range) {
            return WorldPosition.IsInRange(range.Center, Center, Radius + range.Radius);
        }

        public bool OverlapsRect(WorldRect rect) {
            return rect.OverlapsRange(this);
        }

        /// <summary>
        /// Shapes other than WorldRect and WorldRange never overlap.
        /// </summary>
        public bool OveralpsShape(IShape shape) {
            if (shape is WorldRange) {
                return OverlapsRange((WorldRange) shape);
            }
            if (shape is WorldRect) {
                return OverlapsRect((WorldRect) shape);
            }

            return false;
        }

        /// <summary>
        /// The bounding square's point walk, keeping only the points inside the circle.
        /// </summary>
        public IEnumerable<WorldPosition> EnumeratePoints(float stepSize) {
            var bounds = new WorldRect(Center.X - Radius, Center.X + Radius, Center.Y - Radius, Center.Y + Radius);
            return bounds.EnumeratePoints(ContainsPoint, stepSize);
        }

        /// <summary>
        /// Full power at the centre, fading linearly to none at the edge and beyond.
        /// </summary>
        public float LerpPointPower(WorldPosition point, float maxPower) {
            return Radius > 0 ? Mathf.Lerp(maxPower, 0, WorldPosition.Distance(point, Center) / Radius) : 0;
        }
    }
}
