/*
 * Picks one target from a list of candidate game entities.
 */
using System.Collections.Generic;

namespace Apocalypse.Model.Entity.Behavior
{
    public interface ITargetSelector
    {
        GameEntity Select(List<GameEntity> possibleTargets);
    }
}
