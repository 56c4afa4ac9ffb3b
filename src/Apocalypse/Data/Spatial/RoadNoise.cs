/*
 * Builds a square, seeded grid of road flags: seed points spaced featureSize apart each get a
 * crossroad, three-way or straight stub chosen by their coordinates, then smoothing passes extend
 * the ends of straight runs. The same seed and settings always reproduce the same grid, since all
 * randomness comes from the seeded _rand. Sample only reads the grid that GenerateNoise writes.
 */
using System;

namespace Apocalypse.Data.Spatial
{
	public class RoadNoise : IGeneratorNoise
	{
		/// <summary>
		/// Writes at x±1 and y±1, and the inclusive loops up to Width and Height, reach one past
		/// each edge, so the grid's indexer must accept those indices.
		/// </summary>
		readonly WrappingArray2D<byte> _data;
		System.Random _rand;

	    readonly double _roadFrequency;
	    readonly int _passes;
	    readonly int _roadCrossingFreq;
		readonly int _roadTriCrossingFreq;

	    public RoadNoise(int noiseSize, double roadFrequency, int passes, int roadCrossingFreq, int roadTriCrossingFreq)
		{
			_data = new WrappingArray2D<byte>(noiseSize, noiseSize);
	        _roadFrequency = roadFrequency;
	        _passes = passes;
	        // Clamped to 1 so the modulo tests below never divide by zero.
	        _roadCrossingFreq = Math.Max(1, roadCrossingFreq);
			_roadTriCrossingFreq = Math.Max(1, roadTriCrossingFreq);
		}

		public void GenerateNoise(int seed, int featureSize)
		{
			_rand = new System.Random(seed);

			featureSize = System.Math.Max(1, featureSize);
			// Seed points start at half the leftover space: Height 10 with featureSize 4 gives
			// rows 1, 5 and 9.
			for (int y = _data.Height % featureSize / 2; y < _data.Height; y += featureSize)
			{
				for (int x = _data.Width % featureSize / 2; x < _data.Width; x += featureSize)
				{
					if (GenerateRandom() < _roadFrequency)
					{
						_data[x, y] = 1;

						// Both coordinates being multiples of the crossing frequency gives a
						// four-way crossing; with frequency 3, point (6, 9) qualifies.
						if (x % _roadCrossingFreq == 0 && y % _roadCrossingFreq == 0)
						{
							//crossroad
							_data[x - 1, y] = 1;
							_data[x + 1, y] = 1;
							_data[x, y - 1] = 1;
							_data[x, y + 1] = 1;
						}
						else if (x % _roadTriCrossingFreq == 0 || y % _roadTriCrossingFreq == 0)
						{
							//three-way crossing
							if (x % _roadTriCrossingFreq == 0 ||
							    (x % _roadTriCrossingFreq != 0 && y % _roadTriCrossingFreq == 0))
							{
								// Left and down are always set in this branch; right is added only
								// when x is a multiple and up only when y is, so x alone gives
								// left, right and down, while y alone gives left, down and up.
								_data[x - 1, y] = 1;
							}
							if (x % _roadTriCrossingFreq == 0 ||
							    (x % _roadTriCrossingFreq != 0 && y % _roadTriCrossingFreq != 0))
							{
								_data[x + 1, y] = 1;
							}
							if (y % _roadTriCrossingFreq == 0 ||
							    (y % _roadTriCrossingFreq != 0 && x % _roadTriCrossingFreq == 0))
							{
								_data[x, y - 1] = 1;
							}
							if (y % _roadTriCrossingFreq == 0 ||
							    (y % _roadTriCrossingFreq != 0 && x % _roadTriCrossingFreq != 0))
							{
								_data[x, y + 1] = 1;
							}
						}
						else
						{
							//straight piece
							if (GenerateRandom() >= 0.5)
							{
								_data[x - 1, y] = 1;
								_data[x + 1, y] = 1;
							}
							else
							{
								_data[x, y + 1] = 1;
								_data[x, y - 1] = 1;
							}
						}
					}
				}
			}

			//smooth
			int passesRemaining = _passes;
			// Each pass runs forward, then backward: a cell continuing a horizontal run with no
			// vertical neighbours extends it one cell right (forward) or left (backward), and
			// vertical runs extend up or down in the same way.
			while (passesRemaining-- > 0)
			{
				for (int y = 0; y <= _data.Height; ++y)
				{
					for (int x = 0; x <= _data.Width; ++x)
					{
						if (_data[x - 1, y] == 1 && _data[x, y] == 1 && 
							_data[x, y - 1] == 0 && _data[x, y + 1] == 0)
						{
							_data[x+1, y] = 1;
						}

						if (_data[x, y - 1] == 1 && _data[x, y] == 1 && 
							_data[x - 1, y] == 0 && _data[x + 1, y] == 0)
						{
							_data[x, y+1] = 1;
						}
					}
				}


				for (int y = _data.Height; y >= 0; --y)
				{
					for (int x = _data.Width; x >= 0; --x)
					{
						if (_data[x + 1, y] == 1 && _data[x, y] == 1 &&  
							_data[x, y - 1] == 0 && _data[x, y + 1] == 0)
						{
							_data[x-1, y] = 1;
						}

						if (_data[x, y + 1] == 1 && _data[x, y] == 1 &&  
							_data[x - 1, y] == 0 && _data[x + 1, y] == 0)
						{
							_data[x, y-1] = 1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Coordinates are divided by scale and truncated, so scale 2 maps (5, 3) to cell (2, 1);
		/// the stored byte is returned as a double.
		/// </summary>
		public double Sample(int x, int y, double scale = 1.0)
		{
			return _data[(int)(x/scale), (int)(y/scale)];
		}

		double GenerateRandom()
		{
			return  _rand.NextDouble();
		}
	}
}
