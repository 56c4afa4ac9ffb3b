/*
 * Builds a house from a fixed template whose kind is chosen by page size. The template's surface
 * grid marks the cells that belong to the house. Outer walls go on every side of a house cell that
 * borders an empty cell, becoming doors or windows where the template's codes say so. Inner walls
 * come from a separate code grid, and each wall object is fetched from the structure repository.
 */
using System.Collections.Generic;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelInit;

namespace Apocalypse.Services.LevelGen
{
	public class PredefinedHousesBuilder
	{
		private StructureRepository _structureRepository;
		public PredefinedHousesBuilder()
		{
		}

		public House GenerateHouse(IntVector2 pageSize, StructureRepository structureRepository)
		{
			// Stored in a field because both wall builders read it, which is why those builders
			// run only from inside this method.
			_structureRepository = structureRepository;

			BaseHouse houses;
			// Both sides must exceed their limit: a 12 x 9 page gets a ShopHouse, while 12 x 8
			// falls back to SquareHouse.
			if (pageSize.X > 10 && pageSize.Y > 8)
			{
				houses = new ShopHouse();
			}
			else
			{
				houses = new SquareHouse();
			}

			var houseShape = GenerateShape(houses);

			var houseWalls = GenerateOuterWalls(houseShape, houses);
			var houseInnerWalls = GenerateInnerWalls(houseShape, houses);

			return new House {
				Region = houseShape,
				Walls = houseWalls,
				InnerWalls = houseInnerWalls
			};
		}
		private static CellRegion GenerateShape(BaseHouse house)
		{
			var w = house.width;
			var h = house.height;
			var houseShape = new CellRegion(IntVector2.Zero, new IntVector2(w, h));

			var surface = house.getSurface();
			for (int x = 0; x < w; ++x)
			{
				for (int y = 0; y < h; ++y)
				{
					if (surface[x, y] == 1)
					{
						// Marks each house cell with flag value 65536, the same value both wall
						// builders test.
						houseShape.SetCell(x, y, 65536);
					}
				}
			}
			return houseShape;
		}

		private WallData[] GenerateOuterWalls(CellRegion shape, BaseHouse house)
		{
			var list = new List<WallData>();
			for (var x = 0; x < shape.Width; x++)
			{
				for (var y = 0; y < shape.Height; y++)
				{
					if (!shape.IsFlagSet(x, y, 65536))
					{
						continue;
					}

					var doors = house.getDoors();
					var windows = house.getWindows();
					for (var i = 0; i < WallData.WallDirections.Length; i++)
					{
						var dir = WallData.WallDirections[i];
						var rel = dir.ToIntVector2();
						var absolute = new IntVector2(x + rel.X, y + rel.Y);

						// A wall goes only on a side whose neighbouring cell is empty, so walls
						// appear along the house outline and never between two house cells.
						if (!shape.IsEmpty(absolute.X, absolute.Y))
						{
							continue;
						}

						WallData wall;
						// The door code is checked before the window code, so a door wins when
						// both name the same side.
						if (MatchDirection(dir, doors[x, y]))
						{
							wall = _structureRepository.GetWallByType(WallType.Door);
						}
						else if (MatchDirection(dir, windows[x, y]))
						{
							wall = _structureRepository.GetWallByType(WallType.Window);
						}
						else
						{
							wall = _structureRepository.GetWallByType(WallType.ThickOuter);
						}

						wall.Position = new TileCoordinates(new IntVector2(x, y) + shape.Origin);
						wall.Direction = dir;
						list.Add(wall);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Each cell holds one inner-wall code, so at most one thin wall is emitted per cell.
		/// </summary>
		private WallData[] GenerateInnerWalls(CellRegion shape, BaseHouse house)
		{

			var list = new List<WallData>();
			for (var x = 0; x < shape.Width; x++)
			{
				for (var y = 0; y < shape.Height; y++)
				{
					if (!shape.IsFlagSet(x, y, 65536))
					{
						continue;
					}

					var innerWalls = house.getInnerWalls();
					for (var i = 0; i < WallData.WallDirections.Length; i++)
					{
						var dir = WallData.WallDirections[i];

						if (MatchDirection(dir, innerWalls[x, y]))
						{
							var wall = _structureRepository.GetWallByType(WallType.ThinInner);
							wall.Position = new TileCoordinates(new IntVector2(x, y));
							wall.Direction = dir;

							list.Add(wall);
						}
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Codes 1 to 4 stand for North, East, South and West; any other code, such as 0, matches
		/// no direction.
		/// </summary>
		private static bool MatchDirection(Direction direction, int dir)
		{
			var result = (direction == Direction.North && dir == 1) ||
				(direction == Direction.East && dir == 2) ||
				(direction == Direction.South && dir == 3) ||
				(direction == Direction.West && dir == 4);
			return result;
		}
	}
}
