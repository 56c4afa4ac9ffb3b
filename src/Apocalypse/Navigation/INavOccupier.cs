/*
 * Declares something that occupies navigation space, with a reactive position, a rectangle and a
 * test for whether a point is occupied.
 */
using Apocalypse.Model;
using UniRx;

namespace Apocalypse.Navigation
{
    public interface INavOccupier
    {
        ReactiveProperty<WorldPosition> Position { get; }

		WorldRect Rect { get; }

        bool IsPointOccupied(WorldPosition point);
    }
}
