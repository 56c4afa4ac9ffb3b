using System;
using System.Linq;

namespace Apocalypse.Data.Spatial
{
	/// <summary>
	/// HouseNoise generates houses with a given frequency
	/// </summary>
	public class HouseNoise : IGeneratorNoise
	{
		readonly WrappingArray2D<double> _data;
		private readonly double _houseFrequency;

		private Random _rand;

		public HouseNoise(int noiseSize, double houseFrequency)
		{
			_data = new WrappingArray2D<double>(noiseSize, noiseSize);
			_houseFrequency = houseFrequency;
		}

		public void GenerateNoise(int seed, int featureSize)
		{
			_rand = new Random(seed);

			// A featureSize below 1 is treated as 1, which also avoids modulo by zero.
			featureSize = Math.Max(1, featureSize);
			// The leftover space is split evenly to centre the seed grid. Example: height 100 with
			// featureSize 16 leaves 4, so seeds start at y 2.
			var offsetY = (_data.Height % featureSize) / 2;
			var offsetX = (_data.Width % featureSize) / 2;

			// set base seeds
			for (int y = offsetY; y < _data.Height; y += featureSize)
			{
				for (int x = offsetX; x < _data.Width; x += featureSize)
				{
					// The shape value is drawn only on a hit, so the position in the random
					// sequence depends on how many houses came before. Cells without a house keep
					// their existing value.
					var frequency = _rand.NextDouble();
					if (frequency < _houseFrequency)
					{
						// set that there is a house here, and a value
						// representative of the shape of the house
						_data[x, y] = _rand.NextDouble();
					}
				}
			}
		}

		public double Sample(int x, int y, double scale = 1.0)
		{
			return _data[(int)((float)x / scale), (int)((float)y / scale)];
		}
	}
}
