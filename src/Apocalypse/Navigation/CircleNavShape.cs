/*
 * Models a disc of fixed radius centred on its local origin for navigation queries: a square
 * bounding rectangle plus point and circle overlap tests that compare squared distances, so no
 * square root is needed.
 */
using Apocalypse.Model;

namespace Apocalypse.Navigation
{
    public class CircleNavShape : INavShape
    {
        private readonly float _radius;

        public CircleNavShape(float radius)
        {
            _radius = radius;
            LocalRect = new WorldRect(-_radius, _radius, -_radius, _radius);
        }

        public WorldRect LocalRect { get; private set; }

        public bool IsPointOccupied(WorldPosition localPosition)
        {
            // Xx + Yy - Rr = 0
            return (localPosition.X * localPosition.X + localPosition.Y * localPosition.Y <= _radius * _radius);
        }

        /// <summary>
        /// True when two discs touch or overlap; boundary contact counts because the test uses
        /// &lt;=.
        /// </summary>
        public bool CircleCast(WorldPosition localPosition, float radius)
        {
            // Xa^2+ Ya^2 < (Ra + Rb)^2  => Circle-Circle-Intersection
            return (localPosition.X * localPosition.X +
                    localPosition.Y * localPosition.Y <=
                    (_radius + radius) * (_radius + radius));
        }
    }
}
