/*
 * Computes a wavefront distance field for a navigation grid. It copies each node's weight into a
 * cached WaveFrontMatrix as an integer cost and runs the matrix calculation from the target cell.
 * It then copies every matrix value into the Sum of a new PotentialField.Node array, which is what
 * callers get back. The matrix is kept between calls and is disposed and rebuilt only when the
 * grid size changes. When _debug is on, the time of each phase is logged.
 */
using System.Diagnostics;
using Apocalypse.Data;
using UnityEngine;

namespace Apocalypse.Model
{
    public class NativeWavefrontMarkingAlgorithm : ITargetFieldMarkingAlgorithm
    {
        /// <summary>
        /// Reused across calls so that grids of the same size do not allocate a new native matrix
        /// each time.
        /// </summary>
        private WaveFrontMatrix _cachedWaveFrontMatrix;
        private bool _debug;

        public PotentialField.Node[,] MarkPathToTarget(NavigationGrid commonGrid, int targetX, int targetY, float stepWeight)
        {
            var stopwatch = Stopwatch.StartNew();
            var watch = Stopwatch.StartNew();
            WaveFrontMatrix matrix;
            PotentialField.Node[,] markedGrid;
            // Fills both outputs: matrix is the cached instance reset to this grid's costs, and
            // markedGrid is a fresh array sized SizeX by SizeY.
            PrepareGridData(commonGrid, out matrix, out markedGrid);
            watch.Stop();
            var algorithmWatch = Stopwatch.StartNew();
            // stepWeight is truncated to int, so 1.9 becomes 1; the target coordinates are cast to
            // uint.
            matrix.Calculate((uint) targetX, (uint) targetY, 1, (int) stepWeight);
            algorithmWatch.Stop();
            var convertResultWatch = Stopwatch.StartNew();
            // The matrix and markedGrid have the same dimensions because both come from the grid's
            // SizeX and SizeY in PrepareGridData.
            for (uint i = 0; i < matrix.Width; i++)
            {
                for (uint j = 0; j < matrix.Height; j++)
                    markedGrid[i, j].Sum = matrix[i, j];
            }
            convertResultWatch.Stop();

            stopwatch.Stop();
            if (_debug)
                UnityEngine.Debug.LogError($"WF | Total processing time: {stopwatch.ElapsedMilliseconds}ms | Data prepare: {watch.ElapsedMilliseconds}ms | Calculation time: {algorithmWatch.ElapsedMilliseconds}ms | Result convert: {convertResultWatch.ElapsedMilliseconds}ms");
            return markedGrid;
        }

        private void PrepareGridData(NavigationGrid grid, out WaveFrontMatrix waveFrontMatrix, out PotentialField.Node[,] nodes)
        {
            var navNodes = grid.GetNodes();
            nodes = new PotentialField.Node[grid.SizeX, grid.SizeY];
            // Lazily creates the matrix on first use; a size mismatch on either axis disposes the
            // old one before replacing it.
            if (_cachedWaveFrontMatrix == null)
                _cachedWaveFrontMatrix = new WaveFrontMatrix((uint)grid.SizeX, (uint)grid.SizeY);
            else if (_cachedWaveFrontMatrix.Height != grid.SizeY || _cachedWaveFrontMatrix.Width != grid.SizeX)
            {
                _cachedWaveFrontMatrix.Dispose();
                _cachedWaveFrontMatrix = new WaveFrontMatrix((uint)grid.SizeX, (uint)grid.SizeY);
            }
			
            waveFrontMatrix = _cachedWaveFrontMatrix;
            // Clears values left from the previous call before the new costs are written.
            waveFrontMatrix.Clear();
            for (uint i = 0; i < grid.SizeX; i++)
            {
                for (uint j = 0; j < grid.SizeY; j++)
                {
                    var nodeCost = navNodes[i, j].Weight;
                    // The node keeps the float weight, but the matrix gets it truncated to int, so
                    // a weight of 2.7 becomes a matrix cost of 2.
                    nodes[i, j].Cost = nodeCost;
                    waveFrontMatrix.SetCost(i, j, (int)nodeCost);
                }
            }
        }
    }
}
