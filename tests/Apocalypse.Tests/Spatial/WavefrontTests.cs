using System;
using System.Runtime.InteropServices;
using Xunit;

namespace Apocalypse.Tests.Spatial
{
    /// <summary>
    /// The native wavefront field (libnative, built beside the game). NativeCalls doesn't compile in the
    /// main build yet, so its declarations are repeated here; grids are row by row, x + y * width.
    /// </summary>
    public class WavefrontTests
    {
        [DllImport("native")]
        private static extern IntPtr WFPriorityQueue_init(uint width, uint height);

        [DllImport("native")]
        private static extern IntPtr WFPriorityQueue_calculate(IntPtr ptr, uint goalX, uint goalY, int goalWeight, int stepWeight, int[] costArr, int[] dataArray, uint dataArrayLen);

        [DllImport("native")]
        private static extern IntPtr WFPriorityQueue_calculate_multi(IntPtr ptr, uint[] goalX, uint[] goalY, int[] goalWeight, uint goalCount, int stepWeight, int[] costArr, int[] dataArray, uint dataArrayLen);

        [DllImport("native")]
        private static extern void WFPriorityQueue_delete(IntPtr ptr);

        [Fact]
        public void FieldAddsStepAndCellCostAndGoesRoundAWall()
        {
            // A wall of cost 9999 (ObstacleWeightForHumanUnit) at x = 2, open at y = 3; goal (0, 0), weights as the game calls them.
            const int w = 9999;
            var costs = new[] { 0, 0, w, 0, 0,  0, 0, w, 0, 0,  0, 0, w, 0, 0,  0, 0, 0, 0, 0 };
            var data = new int[20];
            var queue = WFPriorityQueue_init(5, 4);
            try
            {
                Assert.NotEqual(IntPtr.Zero, WFPriorityQueue_calculate(queue, 0, 0, 1, 1, costs, data, 20));
                Assert.Equal(new[] { 1, 2, 10002, 10, 11,  2, 3, 10003, 9, 10,  3, 4, 10004, 8, 9,  4, 5, 6, 7, 8 }, data);

                // A target off the grid (a negative one wraps) reaches nothing.
                Assert.Equal(IntPtr.Zero, WFPriorityQueue_calculate(queue, unchecked((uint) -1), 0, 1, 1, costs, data, 20));
                Assert.All(data, value => Assert.Equal(int.MaxValue, value));
            }
            finally
            {
                WFPriorityQueue_delete(queue);
            }
        }

        [Fact]
        public void SeveralGoalsGiveEachCellItsCheapest()
        {
            var data = new int[20];
            var queue = WFPriorityQueue_init(5, 4);
            try
            {
                Assert.NotEqual(IntPtr.Zero, WFPriorityQueue_calculate_multi(queue, new uint[] { 0, 4 }, new uint[] { 0, 3 }, new[] { 1, 3 }, 2, 2, new int[20], data, 20));
                Assert.Equal(new[] { 1, 3, 5, 7, 9,  3, 5, 7, 9, 7,  5, 7, 9, 7, 5,  7, 9, 7, 5, 3 }, data);
            }
            finally
            {
                WFPriorityQueue_delete(queue);
            }
        }
    }
}
