/*
 * Answers whether the line between two points is unobstructed for the filtered flags, and whether
 * a position is visible to a given list of field-of-view observers.
 */
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;

namespace Apocalypse.Navigation
{
    public interface IVisibilityProvider
    {
        bool IsLineOfSight(WorldPosition from, WorldPosition to, NavPointFlags filterFlags);

        bool IsPointVisibleToObservers(WorldPosition position, List<FovObserverCollection.Observer> observers);
    }
}
