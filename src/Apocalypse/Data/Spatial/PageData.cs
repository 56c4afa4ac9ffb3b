/*
 * Holds one rectangular piece of the world as a grid of cells indexed from the page's min corner,
 * plus flat lists of walls, structures, houses, resources and powerups. Callers address cells in
 * page coordinates (0..Width-1, 0..Height-1), either directly or through the Safe methods that
 * bounds-check. Cells can also be addressed in world coordinates, which WorldToPage converts by
 * subtracting WorldRect.Min. Init sets the rect, Origin and Size together and allocates a fresh
 * cell array; both the constructor and TrimByWorldRect call it. CopyPageData stamps another page
 * into this one under a point and direction transform, rebuilds wall connections and registers a
 * single House, while TrimByWorldRect shrinks the page and drops content outside the new bounds.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Services;
using Apocalypse.Services.LevelGen;
using Apocalypse.TempCode;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.Data.Spatial
{
	/// <summary>
	/// Represents an rectangular area of the world.
	/// </summary>
	[Serializable]
    public class PageData
    {
        #region CTORS

        /// <summary>
        /// The cell array starts with every entry null; a cell exists only once something stores
        /// it.
        /// </summary>
        public PageData(WorldRect worldRect)
        {
            Init(worldRect);
        }

        #endregion

        #region PUBLIC METHODS

		/// <summary>
		/// Gets a flat array of walls belonging to this page.
		/// </summary>
		public readonly List<WallData> Walls = new List<WallData>();

		/// <summary>
		/// Gets a flat array of structures belonging to this page.
		/// </summary>
		public readonly List<StructureData> Structures = new List<StructureData>();

		/// <summary>
		/// Gets the houses belonging to this page.
		/// </summary>
		public readonly List<House> Houses = new List<House>();

		/// <summary>
		/// Borrowed resources from buildings
		/// </summary>
		public readonly List<ResourceData> Resources = new List<ResourceData>();

		/// <summary>
		/// Powerups that can be collected
		/// </summary>
		public readonly List<PowerupData> Powerups = new List<PowerupData>();

		/// <summary>
		/// Gets the 2d array of cells.
		/// </summary>
		/// <value>The cells.</value>
		public CellData[,] Cells { get; private set; }

		/// <summary>
		/// Represents the world rect the page covers
		/// </summary>
		public WorldRect WorldRect { get; private set; }

		/// <summary>
		/// Trims the page to fit <paramref name="worldRect"/>.
		/// </summary>
		/// <param name="worldRect">World rect.</param>
		public void TrimByWorldRect(WorldRect worldRect)
		{
			// The new rect is the current one trimmed by worldRect and clamped to tiles; the copy
			// loop below assumes it lies inside the old rect, since it indexes oldCells by the
			// shift between the two min corners.
			var newWorldRect = WorldRect.Trim(worldRect);
			newWorldRect = newWorldRect.ClampToTiles();

			// Example: old min (10, 10) and new min (12, 13) give offset (2, 3), so the new
			// Cells[0, 0] takes the old Cells[2, 3].
			var offset = (newWorldRect.Min - WorldRect.Min).ToIntVector2();

			// The old array must be captured before Init replaces Cells with a fresh, all-null
			// array of the new size.
			var oldCells = Cells;

			Init(newWorldRect);

			for (int x = 0; x < Width; ++x)
			{
				for (int y = 0; y < Height; ++y)
				{
					Cells[x, y] = oldCells[x + offset.X, y + offset.Y];
				}
			}

			// Remove structures
			var structureTrimRect = worldRect;

			// Removals are gathered first and applied afterwards so Structures is not changed
			// while ForEach is walking it.
			var structuresToRemove = new List<StructureData>();

			Structures.ForEach(structure =>
			{
				var structureRect = StructureUtil.GetStructureRect(structure);

				// A structure survives only if its whole footprint lies inside the requested
				// worldRect, not the clamped rect; a partial overlap removes it.
				if (!structureTrimRect.ContainsRect(structureRect))
				{
					structuresToRemove.Add(structure);
				}
			});

			structuresToRemove.ForEach(structure => { Structures.Remove(structure); });

			// Remove Powerups

			var powerupTrimRect = worldRect.ExpandFromCenter(-2f, -2f);

			// Powerups are tested against worldRect shrunk through ExpandFromCenter(-2, -2), and
			// the 0.05 range around each position must fit entirely, so one lying near the border
			// is dropped even when it is inside worldRect.
			var powerupsToRemove = new List<PowerupData>();

			Powerups.ForEach(powerup =>
			{
				var powerupRange = new WorldRange(powerup.Position, 0.05f);

				if (!powerupTrimRect.ContainsRange(powerupRange))
				{
					powerupsToRemove.Add(powerup);
				}
			});

			// Walls, Houses and Resources are left as they are by the trim.
			powerupsToRemove.ForEach(powerup => { Powerups.Remove(powerup); });
		}

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Gets the origin of this map. This is usually min corner of <see cref="WorldRect"/>.
		/// </summary>
		/// <value>The origin.</value>
		public IntVector2 Origin { get; private set; }

		/// <summary>
		/// Gets the width.
		/// </summary>
		/// <value>The width.</value>
		public int Width { get { return Size.X; } }

		/// <summary>
		/// Gets the height.
		/// </summary>
		/// <value>The height.</value>
		public int Height { get { return Size.Y; } }

		/// <summary>
		/// Gets the size of this page.
		/// </summary>
		/// <value>The size.</value>
		public IntVector2 Size { get; private set; }

		#endregion

		#region PRIVATE METHODS

		private void Init(WorldRect worldRect)
		{
			WorldRect = worldRect;

			// Origin and Size truncate with (int) casts, so a rect at x 2.7 that is 3.9 wide gives
			// Origin.X 2 and Width 3; WorldToPage still subtracts the unrounded WorldRect.Min.
			Origin = new IntVector2((int) worldRect.XMin, (int) worldRect.YMin);
			Size = new IntVector2((int) worldRect.SizeX, (int) worldRect.SizeY);

			Cells = new CellData[Size.X, Size.Y];
		}

		internal void SetCellSafe(WorldPosition point, CellData cell)
		{
			var cellPoint = WorldToPage(point);
			SetCellSafe(cellPoint.X, cellPoint.Y, cell);
		}

		public bool SetCellFloorSafe(WorldPosition point, SurfaceData surface)
		{
			var cellPoint = WorldToPage(point);
			return SetCellFloorSafe(cellPoint.X, cellPoint.Y, surface);
		}

		/// <summary>
		/// Returns true only when an existing cell had its floor replaced; otherwise it builds a
		/// new cell holding just the floor and tries to store it, returning false whether or not
		/// the coordinates were in range.
		/// </summary>
		public bool SetCellFloorSafe(int x, int y, SurfaceData surface)
		{
			var cell = GetCellSafe(x, y);
			if (cell != null)
			{
				cell.Floor = surface;
				return true;
			}

			cell = new CellData {Floor = surface};
			SetCellSafe(x, y, cell);

			return false;
		}

		/// <summary>
		/// wall.Position arrives in page coordinates and indexes Cells directly, so the target cell
		/// must already exist; the stored position is then rewritten to that page position plus
		/// worldOffset, and RemoveWall later maps positions back by subtracting Origin.
		/// </summary>
		public void AddWall(WallData wall, IntVector2 worldOffset)
		{
			var wallPos = wall.Position.ToIntVector2();
			var cell = Cells[wallPos.X, wallPos.Y];
			wall.Position = new TileCoordinates(wallPos + worldOffset);
			if (cell.Walls == null)
			{
				cell.Walls = new List<WallData>();
			}

			cell.Walls.Add(wall);
			Walls.Add(wall);
		}

		public void AddStructure(StructureData structure)
		{
			Structures.Add(structure);
		}

		public bool SetCellSafe(int x, int y, CellData cell)
		{
			if (x < 0 || x >= Width || y < 0 || y >= Height)
			{
				return false;
			}

			Cells[x, y] = cell;
			return true;
		}

		/// <summary>
		/// Unchecked indexing: out-of-range coordinates throw IndexOutOfRangeException, and an
		/// in-range cell that was never set comes back as null.
		/// </summary>
		public CellData GetCell(int x, int y)
		{
			return Cells[x, y];
		}

		public CellData GetCell(IntVector2 offset)
		{
			return Cells[offset.X, offset.Y];
		}

		/// <summary>
		/// Returns null both outside the page and for in-range cells that were never set, so
		/// callers cannot tell the two cases apart.
		/// </summary>
		public CellData GetCellSafe(int x, int y)
		{
			if (x < 0 || x >= Width || y < 0 || y >= Height)
			{
				return null;
			}

			return Cells[x, y];
		}

		public CellData GetCellAbsolute(WorldPosition point)
		{
			var cellPoint = WorldToPage(point);
			return GetCellSafe(cellPoint.X, cellPoint.Y);
		}

		public void SetCellFloorRect(WorldRect rect, SurfaceData surface)
		{
			foreach (var point in rect.EnumeratePoints())
			{
				SetCellFloorSafe(point, surface);
			}
		}

		/// <summary>
		/// Page-coordinate version covering x..x+width-1 by y..y+height-1; points outside the page
		/// are skipped, and missing cells inside it are created with just the floor.
		/// </summary>
		public void SetCellFloorRect(int x, int y, int width, int height, SurfaceData surface)
		{
			for (int ix = 0; ix < width; ix++)
			{
				for (int iy = 0; iy < height; iy++)
				{
					SetCellFloorSafe(ix + x, iy + y, surface);
				}
			}
		}

		/// <summary>
		/// The result may be negative or past Width/Height, so pair it with the Safe accessors
		/// rather than GetCell.
		/// </summary>
		public IntVector2 WorldToPage(WorldPosition point)
		{
			return (point - WorldRect.Min).ToIntVector2();
		}

		public struct ResourceData
		{
			public TileCoordinates Position;

			public ResourceAmount Resource;

			public override string ToString()
			{
				return string.Format("[ResourceData: {0} at {1}]", Resource, Position);
			}
		}

		/// <summary>
		/// Collects the world points of rect whose cells exist and pass predicate; a null predicate
		/// accepts every existing cell.
		/// </summary>
		public List<WorldPosition> GetAllCellsInRect(WorldRect rect, Func<WorldPosition, CellData, bool> predicate = null)
		{
			var allPoints = new List<WorldPosition>();
			foreach (var cellPoint in rect.EnumeratePoints())
			{
				// Points on or past XMax or YMax are skipped, so rect is treated as half-open on
				// its max edges.
				if (cellPoint.X >= rect.XMax || cellPoint.Y >= rect.YMax)
				{
					continue;
				}

				var cell = GetCellAbsolute(cellPoint);
				if (cell != null)
				{
					if (predicate == null || predicate(cellPoint, cell))
					{
						allPoints.Add(cellPoint);
					}
				}
			}

			return allPoints;
		}

		/// <summary>
		/// Inverse of WorldToPage for integer mins: Min (3, 5) and page position (1, 2) give world
		/// (4, 7).
		/// </summary>
		public WorldPosition PageToWorld(IntVector2 pagePosition)
		{
			var worldPos = WorldRect.Min.ToIntVector2() + pagePosition;
			return new WorldPosition(worldPos.X, worldPos.Y);
		}

		public IEnumerable<WallData> EnumerateWallsInCell(WorldPosition position)
		{
			var pagePos = WorldToPage(position);
			return EnumerateWallsInCell(pagePos);
		}

		/// <summary>
		/// Yields every wall stored in the cell itself, then, for each neighbour reached through
		/// DirectionExtensions.Directions, only that neighbour's walls whose Direction equals the
		/// opposite of the step direction, i.e. walls on its side facing this cell. The iterator is
		/// lazy, so cells are read only while the result is enumerated.
		/// </summary>
		public IEnumerable<WallData> EnumerateWallsInCell(IntVector2 cellPos)
		{
			var cell = GetCellSafe(cellPos.X, cellPos.Y);
			if (cell != null && cell.Walls != null)
			{
				for (int w = 0; w < cell.Walls.Count; w++)
				{
					yield return cell.Walls[w];
				}
			}

			foreach (var direction in DirectionExtensions.Directions)
			{
				var offset = direction.ToIntVector2();
				cell = GetCellSafe(cellPos.X + offset.X, cellPos.Y + offset.Y);
				if (cell == null || cell.Walls == null)
				{
					continue;
				}

				for (int w = 0; w < cell.Walls.Count; w++)
				{
					var wall = cell.Walls[w];
					if (wall.Direction == direction.ToOpposite())
					{
						yield return wall;
					}
				}
			}
		}

		/// <summary>
		/// Only the four edge neighbours, in the order x-1, y+1, x+1, y-1; missing or out-of-page
		/// cells are skipped, so fewer than four may come back.
		/// </summary>
		public IEnumerable<CellData> EnumerateNeighbourCells(WorldPosition point)
		{
			var cellPoint = WorldToPage(point);

			var cell = GetCellSafe(cellPoint.X - 1, cellPoint.Y);
			if (cell != null)
				yield return cell;
			cell = GetCellSafe(cellPoint.X, cellPoint.Y + 1);
			if (cell != null)
				yield return cell;
			cell = GetCellSafe(cellPoint.X + 1, cellPoint.Y);
			if (cell != null)
				yield return cell;
			cell = GetCellSafe(cellPoint.X, cellPoint.Y - 1);
			if (cell != null)
				yield return cell;
		}

		/// <summary>
		/// Unlike AddWall, wall.Position is taken as a world tile and mapped to page space by
		/// subtracting Origin; the cell and its Walls list must exist.
		/// </summary>
		public void RemoveWall(WallData wall)
		{
			var localPos = wall.Position.ToIntVector2() - Origin;
			var cell = Cells[localPos.X, localPos.Y];
			cell.Walls.Remove(wall);
			Walls.Remove(wall);
		}

		public void RemoveStructure(StructureData structure)
		{
			Structures.Remove(structure);
		}

		public void CopyPageData(PageData page, WorldPosition offset)
		{
			CopyPageData(page, offset, position => position, direction => direction);
		}

		/// <summary>
		/// Each source cell and wall is moved by transformPoint, applied after subtracting the tile
		/// origin offset, and re-oriented by transformDirection; the walls are then reconnected and
		/// a House is created from them.
		/// </summary>
		public void CopyPageData(PageData page, WorldPosition offset, Func<WorldPosition, WorldPosition> transformPoint,
			Func<Direction, Direction> transformDirection)
		{
			var worldOffset = offset.ToIntVector2();
			var newOuterWalls = new List<WallData>();
			var newInnerWalls = new List<WallData>();

			// Rotate page rect to figure out the region size of the new rotated page. Offset it correctly.
			var transformedWorldRect = page.WorldRect.Rotate(transformDirection(Direction.East).ToHeading());
			// The source rect is rotated by the heading that East maps to, then moved so its min
			// corner sits at this page's WorldRect.Min plus offset; this rect becomes the House's
			// WorldRect and the base point for copied structures.
			transformedWorldRect = transformedWorldRect.Offset(WorldRect.Min - transformedWorldRect.Min + offset);

			// The region spans the rotated size rounded up, e.g. 4.2 by 3 becomes 5 by 3, and is
			// indexed from zero.
			var region = new CellRegion(IntVector2.Zero,
				new IntVector2(Mathf.CeilToInt(transformedWorldRect.SizeX), Mathf.CeilToInt(transformedWorldRect.SizeY)));

			var origin = WorldPosition.FromVector3(LevelGeometryConstants.TileOriginOffset);
			for (int cx = 0; cx < page.Width; ++cx)
			{
				for (int cy = 0; cy < page.Height; ++cy)
				{
					// Every source cell must be non-null, since its Walls, Floor and Roof are read
					// without checks.
					var oldCell = page.GetCell(cx, cy);
					var newCell = new CellData();
					var oldPoint = new WorldPosition(cx, cy);
					var newPoint = transformPoint != null ? transformPoint(oldPoint - origin) : oldPoint;

					// Walls
					var allWalls = new List<WallData>();
					if (oldCell.Walls != null && oldCell.Walls.Count > 0)
					{
						foreach (var wall in oldCell.Walls)
						{
							var newWall = wall.Clone();
							var wallWorldPos = wall.Position.ToWorldPosition();
							wallWorldPos = transformPoint != null ? transformPoint(wallWorldPos - origin) : wallWorldPos;

							// The wall's world position is the transformed point plus worldOffset
							// plus this page's Origin, while its cell is stored at the page-local
							// index pos + worldOffset.
							newWall.Position = new TileCoordinates(wallWorldPos.ToIntVector2() + worldOffset +
							                                       Origin);
							newWall.Direction = transformDirection != null
								? transformDirection(wall.Direction)
								: wall.Direction;

							// Connection data is cleared because each wall's neighbours change
							// with the transform; the WallGeneratorUtil passes below rebuild it
							// from the new outer and inner sets.
							newWall.LeftConnectionType = ConnectionType.None;
							newWall.RightConnectionType = ConnectionType.None;
							newWall.ConnectedWalls = null;
							newWall.SubType = WallSubtype.Single;

							allWalls.Add(newWall);
							if (newWall.IsOutside)
							{
								newOuterWalls.Add(newWall);
							}
							else
							{
								newInnerWalls.Add(newWall);
							}
						}
					}

					newCell.Walls = allWalls;

					// Surfaces
					var floor = oldCell.Floor;
					if (transformDirection != null)
					{
						floor.Orientation = transformDirection(floor.Orientation);
					}

					newCell.Floor = floor;

					var roof = oldCell.Roof;
					if (transformDirection != null)
					{
						roof.Orientation = transformDirection(roof.Orientation);
					}

					newCell.Roof = roof;

					// Set cell data

					var pos = newPoint.ToIntVector2();
					// Stored without a bounds check, so the transformed footprint plus offset must
					// fit inside this page's Cells.
					Cells[pos.X + worldOffset.X, pos.Y + worldOffset.Y] = newCell;
					// Region cells under a house-floor roof get the value 65536 and all others get
					// 0.
					region.SetCell(pos.X + worldOffset.X, pos.Y + worldOffset.Y,
						roof.IsHouseFloor() ? 65536 : 0);
				}
			}

			// Update walls
			var outerWalls = newOuterWalls.ToArray();
			var innerWalls = newInnerWalls.ToArray();

			// When the copied page has no walls, the connection passes, edge detection and the
			// House step are all skipped, and any existing Houses stay.
			if (outerWalls.Length > 0 || innerWalls.Length > 0)
			{
				WallGeneratorUtil.ProcessWallConnections(outerWalls);
				WallGeneratorUtil.ProcessWallSubTypes(outerWalls);

				WallGeneratorUtil.ProcessWallConnections(innerWalls);
				WallGeneratorUtil.ProcessWallEndians(innerWalls, outerWalls);

				EdgedTexturesUtil.DetectEdges(this, TextureType.Grass, false);

				// Add a House
				var house = new House
				            {
					            InnerWalls = innerWalls,
					            Walls = outerWalls,
					            Name = string.Empty,
					            WorldRect = transformedWorldRect,
					            MainRoom = new Room(0, region),
					            Region = region
				            };

				// Houses is cleared first, so the page ends with exactly this one House; the
				// copied walls live in the cells and the House but are not added to the flat Walls
				// list.
				Houses.Clear();
				Houses.Add(house);
			}

			// Copy structures
			var minCorner = transformedWorldRect.Min;
			foreach (var structure in page.Structures)
			{
				var newStructure = structure.Clone();

				var newOrigin = structure.Origin;
				// Structure origins go through transformPoint without subtracting the tile origin
				// offset used for cells, and are then placed relative to the rotated rect's min
				// corner.
				if (transformPoint != null)
				{
					newOrigin = transformPoint(newOrigin);
				}

				newStructure.Origin = newOrigin + minCorner;

				var newOrientation = structure.Orientation;
				if (transformDirection != null)
				{
					newOrientation = transformDirection(newOrientation);
				}

				newStructure.Orientation = newOrientation;

				Structures.Add(newStructure);
			}
		}

		/// <summary>
		/// Only Origin and Size feed the hash, so pages with the same placement and size hash alike
		/// whatever their contents; with origin hash h and size (8, 4) it is ((23*37 + h)*37 +
		/// 8)*37 + 4.
		/// </summary>
		public override int GetHashCode()
		{
			var hash = 23;
			hash = hash * 37 + Origin.GetHashCode();
			hash = hash * 37 + Size.X;
			hash = hash * 37 + Size.Y;

			return hash;
		}

		/// <summary>
		/// Scans every cell, so the cost grows with Width times Height; every cell must be non-null
		/// because tile.Walls is read without a check.
		/// </summary>
		public IEnumerable<WallData> EnumerateWallsInRange(WorldRange range)
		{
			for (var x = 0; x < Width; ++x)
			{
				for (var y = 0; y < Height; ++y)
				{
					var tile = Cells[x, y];
					var walls = tile.Walls;
					if (walls == null)
					{
						continue;
					}

					for (var w = 0; w < walls.Count; ++w)
					{
						var wall = walls[w];
						if (wall.IsInRange(range))
						{
							yield return wall;
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear scan of Powerups; a powerup counts when its position point lies in range, whereas
		/// TrimByWorldRect tests a small range around it.
		/// </summary>
		public IEnumerable<PowerupData> EnumeratePowerupsInRange(WorldRange range)
		{
			for (var p = 0; p < Powerups.Count; p++)
			{
				var powerup = Powerups[p];

				if (range.ContainsPoint(powerup.Position))
				{
					yield return powerup;
				}
			}
		}

        #endregion
    }
}
