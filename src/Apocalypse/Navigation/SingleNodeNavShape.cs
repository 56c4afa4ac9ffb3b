using Apocalypse.Model;
using Apocalypse.Setup.Settings;

namespace Apocalypse.Navigation
{
    /// <summary>
    /// A square one navigation node wide, centred on the local origin.
    /// </summary>
    public class SingleNodeNavShape : INavShape
    {
        private readonly float _halfSize;

        public SingleNodeNavShape(NavigationSettings navigationSettings)
        {
            _halfSize = 0.5f / navigationSettings.GridNodesPerUnit;
            LocalRect = new WorldRect(-_halfSize, _halfSize, -_halfSize, _halfSize);
        }

        public WorldRect LocalRect { get; private set; }

        public bool IsPointOccupied(WorldPosition localPosition)
        {
            return System.Math.Abs(localPosition.X) <= _halfSize && System.Math.Abs(localPosition.Y) <= _halfSize;
        }

        /// <summary>
        /// True when the circle reaches the square: the nearest square point is within the radius.
        /// </summary>
        public bool CircleCast(WorldPosition localPosition, float radius)
        {
            var dx = System.Math.Max(System.Math.Abs(localPosition.X) - _halfSize, 0f);
            var dy = System.Math.Max(System.Math.Abs(localPosition.Y) - _halfSize, 0f);
            return dx * dx + dy * dy <= radius * radius;
        }
    }
}
