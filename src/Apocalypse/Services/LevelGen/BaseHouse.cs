namespace Apocalypse.Services.LevelGen
{
	/// <summary>
	/// A fixed house layout for PredefinedHousesBuilder. Each grid is given as rows of digits, the
	/// top row (largest y) first, and read as [x, y]. Surface: 1 is a house cell. Doors, windows
	/// and inner walls: the side of the cell that holds one, 1 North, 2 East, 3 South, 4 West.
	/// </summary>
	public abstract class BaseHouse
	{
		public readonly int width;
		public readonly int height;

		private readonly int[,] _surface;
		private readonly int[,] _doors;
		private readonly int[,] _windows;
		private readonly int[,] _innerWalls;

		protected BaseHouse(string[] surface, string[] doors, string[] windows, string[] innerWalls)
		{
			width = surface[0].Length;
			height = surface.Length;
			_surface = Parse(surface);
			_doors = Parse(doors);
			_windows = Parse(windows);
			_innerWalls = Parse(innerWalls);
		}

		public int[,] getSurface()
		{
			return _surface;
		}

		public int[,] getDoors()
		{
			return _doors;
		}

		public int[,] getWindows()
		{
			return _windows;
		}

		public int[,] getInnerWalls()
		{
			return _innerWalls;
		}

		private int[,] Parse(string[] rows)
		{
			var grid = new int[width, height];
			for (var row = 0; row < height; row++)
			{
				for (var x = 0; x < width; x++)
				{
					grid[x, height - 1 - row] = rows[row][x] - '0';
				}
			}

			return grid;
		}
	}
}
