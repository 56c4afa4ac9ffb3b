/*
 * Builds a grid of potential-field nodes marking the way to a target cell, using a given step
 * weight.
 */
using static Apocalypse.Model.PotentialField;

namespace Apocalypse.Model
{
    public interface ITargetFieldMarkingAlgorithm
    {
        Node[,] MarkPathToTarget(NavigationGrid commonGrid, int targetX, int targetY, float stepWeight);
    }
}
