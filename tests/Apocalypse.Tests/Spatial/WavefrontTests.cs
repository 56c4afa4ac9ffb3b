using Apocalypse.Model;
using Xunit;

namespace Apocalypse.Tests.Spatial
{
    /// <summary>
    /// The native wavefront field (libnative, built beside the game) through WaveFrontMatrix, as
    /// NativeWavefrontMarkingAlgorithm calls it.
    /// </summary>
    public class WavefrontTests
    {
        private static int[] Field(WaveFrontMatrix matrix)
        {
            var field = new int[matrix.Width * matrix.Height];
            for (uint y = 0; y < matrix.Height; y++)
            {
                for (uint x = 0; x < matrix.Width; x++)
                    field[x + y * matrix.Width] = matrix[x, y];
            }
            return field;
        }

        [Fact]
        public void FieldAddsStepAndCellCostAndGoesRoundAWall()
        {
            using (var matrix = new WaveFrontMatrix(5, 4))
            {
                // A wall of cost 9999 (ObstacleWeightForHumanUnit) at x = 2, open at y = 3; goal (0, 0), weights as the game calls them.
                matrix.Clear();
                for (uint y = 0; y < 3; y++)
                    matrix.SetCost(2, y, 9999);
                Assert.True(matrix.Calculate(0, 0, 1, 1));
                Assert.Equal(new[] { 1, 2, 10002, 10, 11,  2, 3, 10003, 9, 10,  3, 4, 10004, 8, 9,  4, 5, 6, 7, 8 }, Field(matrix));

                // A target off the grid (a negative one wraps) reaches nothing.
                Assert.False(matrix.Calculate(unchecked((uint) -1), 0, 1, 1));
                Assert.All(Field(matrix), value => Assert.Equal(int.MaxValue, value));
            }
        }
    }
}
