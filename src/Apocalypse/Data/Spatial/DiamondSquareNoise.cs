/*
 * Fills a square grid of doubles with diamond-square fractal noise. GenerateNoise seeds a random
 * value in -1..1 at every featureSize-th cell, then calls DiamondSquare with the step size and
 * random amplitude halved each pass until the step reaches 1. Sample and VariateInRange only read
 * the grid, so GenerateNoise must run first to fill it and create the random source.
 */
using System;

namespace Apocalypse.Data.Spatial
{
	public class DiamondSquareNoise : IGeneratorNoise
	{
		readonly WrappingArray2D<double> _data;

		private Random _rand;

		public DiamondSquareNoise(int noiseSize)
		{
			_data = new WrappingArray2D<double>(noiseSize, noiseSize);
		}

		public void GenerateNoise(int seed, int featureSize)
		{
			_rand = new Random(seed);
			// set base seeds
			for (int y = 0; y < _data.Height; y += featureSize)
			{
				for (int x = 0; x < _data.Width; x += featureSize)
				{
					_data[x, y] = GenerateRandom();
				}
			}

			int stepSize = featureSize;
			double scale = 1.0;
			// For featureSize 8, the passes use steps 8, 4 and 2 with scales 1, 0.5 and 0.25.
			while (stepSize > 1)
			{
				DiamondSquare(stepSize, scale);
				stepSize /= 2;
				scale /= 2.0;
			}
		}

		public double Sample(int x, int y, double scale = 1.0)
		{
			// Coordinates are divided by scale and truncated, so with scale 2, x = 7 reads column
			// 3.
			return _data[(int)((float)x / scale), (int)((float)y / scale)];
		}

		public int VariateInRange(int x, int y, IntRange range)
		{
			// convert -1-1 range to 0-1
			double d = (_data[x, y] + 1.0) / 2.0; 
			// Example: a cell value of 0 gives d = 0.5; with a range of length 10 starting at 5,
			// this returns 5 + 5 = 10.
			return (int)Math.Round(d * range.Length) + range.From;
		}

		void DiamondSquare(int stepSize, double scale)
		{
			int w = _data.Width;
			int h = _data.Height;

			int offset = stepSize / 2;

			// The square pass sets the centre of each stepSize block from its four corners, and
			// the diamond pass then sets the edge midpoints from the new centres.
			for (int y = offset; y < h + offset; y += stepSize)
			{
				for (int x = offset; x < w + offset; x += stepSize)
				{
					SampleSquare(x, y, stepSize, GenerateRandom() * scale);
				}
			}

			for (int y = 0; y < h; y += stepSize)
			{
				for (int x = 0; x < w; x += stepSize)
				{
					SampleDiamond(x + offset, y, stepSize, GenerateRandom() * scale);
					SampleDiamond(x, y + offset, stepSize, GenerateRandom() * scale);
				}
			}
		}

		void SampleSquare(int x, int y, int size, double value)
		{
			int hs = size / 2;
			double a = _data[x - hs, y - hs];
			double b = _data[x + hs, y - hs];
			double c = _data[x - hs, y + hs];
			double d = _data[x + hs, y + hs];
			_data[x, y] = ((a + b + c + d) / 4.0) + value;
		}

		void SampleDiamond(int x, int y, int size, double value)
		{
			int hs = size / 2;
			double a = _data[x - hs, y];
			double b = _data[x + hs, y];
			double c = _data[x, y - hs];
			double d = _data[x, y + hs];
			_data[x, y] = ((a + b + c + d) / 4.0) + value;
		}

		double GenerateRandom()
		{
			return (_rand.NextDouble() * 2.0) - 1.0;
		}

	}
}
