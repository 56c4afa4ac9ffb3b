/*
 * Noise preview that feeds DiamondSquareNoise into the shared texture base and draws its samples
 * in gray.
 */
using Apocalypse.Data.Spatial;
using UnityEngine;

namespace Tests
{
    public class DiamondSquareNoiseGenerator : NoiseToTextureBase
    {
        protected override IGeneratorNoise InitializeNoise(int noiseSize)
        {
            return new DiamondSquareNoise(noiseSize);
        }

        protected override Color GetPixelColor(double value)
        {
            // Maps -1..1 onto 0..1: a sample of -1 gives black, 0 gives 0.5 gray and 1 gives
            // white.
            float grayscale = ((float)value + 1) * 0.5f;
            return new Color(grayscale, grayscale, grayscale, 1f);
        }
    }
}
