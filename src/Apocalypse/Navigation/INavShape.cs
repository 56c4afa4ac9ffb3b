/*
 * Declares a shape in local coordinates with a bounding rectangle, a point test and a circle cast.
 */
using Apocalypse.Model;

namespace Apocalypse.Navigation
{
    public interface INavShape
    {
        WorldRect LocalRect { get; }

        bool IsPointOccupied(WorldPosition localPosition);

        bool CircleCast(WorldPosition point, float radius);
    }
}
