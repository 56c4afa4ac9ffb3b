/*
 * Declares a noise source built from a seed and a feature size and then sampled at grid
 * coordinates.
 */
namespace Apocalypse.Data.Spatial
{
    public interface IGeneratorNoise
    {
        void GenerateNoise(int seed, int featureSize);

        double Sample(int x, int y, double scale);
    }
}
