/*
 * Fills a new node array the size of the given grid with each cell's Manhattan distance to the
 * target times stepWeight. The grid supplies only its size.
 */
using System.Diagnostics;
using Apocalypse.Data;
using Apocalypse.Setup.Settings;

namespace Apocalypse.Model
{
    internal class PotentialFieldMarkingAlgorithm : ITargetFieldMarkingAlgorithm
    {
        private bool _debug;

        public PotentialField.Node[,] MarkPathToTarget(
            NavigationGrid commonGrid, int targetX, int targetY, float stepWeight)
        {
            var areaSize = new IntVector2(commonGrid.SizeX, commonGrid.SizeY);
            var length = areaSize.X * areaSize.Y;
            if (_debug)
            {
                UnityEngine.Debug.LogError(areaSize.X + " x " + areaSize.Y + " = " + length);
            }
            // The timing is logged only when _debug is set.
            Stopwatch stopWatch = Stopwatch.StartNew();
            // The array is new, so every Cost is 0 and each Sum comes out as the distance term
            // alone.
            var nodes = new PotentialField.Node[commonGrid.SizeX, commonGrid.SizeY];
            for (var areaX = 0; areaX < areaSize.X; areaX++)
            {
                for (var areaY = 0; areaY < areaSize.Y; areaY++)
                {
                    int xDistance = targetX - areaX;
                    int yDistance = targetY - areaY;
                    // Target (2, 3) and cell (5, 1) give 3 + 2 = 5 steps; with stepWeight 1.5, the
                    // Sum is 7.5.
                    int distanceFromTarget = (xDistance > 0 ? xDistance : -xDistance) +
                        (yDistance > 0 ? yDistance : -yDistance);
                    float nodeWeight = distanceFromTarget * stepWeight;
                    nodes[areaX, areaY].Sum = nodes[areaX, areaY].Cost + nodeWeight;
                }
            }
            stopWatch.Stop();
            if (_debug)
            {
                UnityEngine.Debug.LogError("time: " + stopWatch.ElapsedMilliseconds);
            }
            return nodes;
        }
    }
}
