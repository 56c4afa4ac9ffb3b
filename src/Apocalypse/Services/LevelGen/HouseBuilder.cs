/*
 * Builds procedurally generated houses for the level generator. GenerateHouse either takes a
 * predefined house, with a configured probability, or picks a shape builder and fills a cell
 * region with it. It then rings that region with outer walls, doors and windows, and optionally
 * splits it into a tree of rooms with thin inner walls and inner doors. The outer and inner wall
 * arrays pass through WallGeneratorUtil for connections, subtypes and endians, in that order, and
 * only then are the room regions baked back into the house region. Every random draw in this class
 * uses the caller's System.Random.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelInit;
using Apocalypse.View.Utils;
using UnityEngine;
using UnityEngine.Diagnostics;
using Zenject;
using Plane = Apocalypse.Services.Plane;

namespace Apocalypse.Services.LevelGen
{
	public class HouseBuilder
	{
		private readonly StructureRepository _structureRepository;
		private readonly PredefinedHousesBuilder _predefinedHousesBuilder;

		[Inject]
		public HouseBuilder(StructureRepository structureRepository, PredefinedHousesBuilder predefinedHousesBuilder)
		{
			_structureRepository = structureRepository;
			_predefinedHousesBuilder = predefinedHousesBuilder;
		}

		/// <summary>
		/// Strategy for the house footprint; GenerateHouse picks one through DefineHouseShape and
		/// reads the Exists flags of the region it returns.
		/// </summary>
		public interface IHouseShapeBuilder
		{
			CellRegion GenerateShape(IntVector2 pageSize, System.Random rand);
		}

		/// <summary>
		/// Marks every cell of the page as existing, giving a rectangle of exactly pageSize.
		/// </summary>
		public class FullHouseShape : IHouseShapeBuilder
		{
			public CellRegion GenerateShape(IntVector2 pageSize, System.Random rand)
			{
				var shape = new CellRegion(IntVector2.Zero, pageSize);

				for (var x = 0; x < pageSize.X; x++)
				{
					for (var y = 0; y < pageSize.Y; y++)
					{
						shape.SetCell(x, y, FieldTypes.Exists);
					}
				}

				return shape;
			}
		}

		/// <summary>
		/// Grows a random blob from near the page centre by repeatedly stamping small 2x2 patches
		/// onto cells that are already part of it.
		/// </summary>
		public class BlobHouseShape : IHouseShapeBuilder
		{
			private readonly int _minArea;
			private readonly int _maxArea;

			public BlobHouseShape(int minArea, int maxArea)
			{
				_minArea = minArea;
				_maxArea = maxArea;
			}

			public CellRegion GenerateShape(IntVector2 pageSize, System.Random rand)
			{
				// Next excludes the upper bound, so targetArea lies in [minArea, maxArea - 1]; a
				// single step can add several cells, so the final area may exceed the target by a
				// few.
				var targetArea = rand.Next(_minArea, _maxArea);
				// Caps the loop at one iteration per page cell, so a page too small for the target
				// still terminates.
				var maxTries = pageSize.X * pageSize.Y;
				var currentArea = 0;
				var cells = new List<IntVector2>();
				while (currentArea < targetArea && maxTries-- > 0)
				{
					// The first seed sits within one cell of the centre, e.g. x 3..5 and y 2..4 on
					// an 8x6 page; later seeds are random cells already in the blob.
					var cell = currentArea == 0
						? new IntVector2(
							pageSize.X / 2 + rand.Next(-1, 2),
							pageSize.Y / 2 + rand.Next(-1, 2))
						: cells[rand.Next(0, cells.Count)];
					// A random diagonal; the four cells added below are the corners of the 2x2
					// square it spans from the seed.
					var dir = new IntVector2(
						rand.Next(2) == 0 ? -1 : 1,
						rand.Next(2) == 0 ? -1 : 1);

					var nextCell = cell.Offset(dir.X, dir.Y);
					// If the diagonal leaves the page, the offending component is mirrored so the
					// patch grows inward; the bounds checks below still guard every added cell.
					if (nextCell.X < 0 || nextCell.X >= pageSize.X)
					{
						dir = new IntVector2(-dir.X, dir.Y);
					}

					if (nextCell.Y < 0 || nextCell.Y >= pageSize.Y)
					{
						dir = new IntVector2(dir.X, -dir.Y);
					}

					// add middle
					nextCell = cell;
					// In practice this adds the seed only on the first pass, since later seeds are
					// taken from the list.
					if (!cells.Contains(nextCell) && nextCell.X >= 0 && nextCell.X < pageSize.X && nextCell.Y >= 0 && nextCell.Y < pageSize.Y)
					{
						cells.Add(nextCell);
						currentArea++;
					}

					// add x projection
					nextCell = cell.Offset(dir.X, 0);
					if (!cells.Contains(nextCell) && nextCell.X >= 0 && nextCell.X < pageSize.X && nextCell.Y >= 0 && nextCell.Y < pageSize.Y)
					{
						cells.Add(nextCell);
						currentArea++;
					}

					// add y projection
					nextCell = cell.Offset(0, dir.Y);
					if (!cells.Contains(nextCell) && nextCell.X >= 0 && nextCell.X < pageSize.X && nextCell.Y >= 0 && nextCell.Y < pageSize.Y)
					{
						cells.Add(nextCell);
						currentArea++;
					}

					// add xy projection
					nextCell = cell.Offset(dir.X, dir.Y);
					if (!cells.Contains(nextCell) && nextCell.X >= 0 && nextCell.X < pageSize.X && nextCell.Y >= 0 && nextCell.Y < pageSize.Y)
					{
						cells.Add(nextCell);
						currentArea++;
					}
				}

				var shape = new CellRegion(IntVector2.Zero, pageSize);
				for (var i = 0; i < cells.Count; ++i)
				{
					var cell = cells[i];
					shape.SetCell(cell.X, cell.Y, FieldTypes.Exists);
				}

				shape.Trim(FieldTypes.Exists);

				for (var x = 0; x < shape.Size.X; x++)
				{
					for (var y = 0; y < shape.Size.Y; y++)
					{
						// Cells whose value reports IsHouse are left alone; only the rest are
						// candidates for filling.
						if (shape.GetCell(x, y).IsHouse())
						{
							continue;
						}

						// fill gaps within projections
						if (shape.IsFlagSet(x + 1, y, FieldTypes.Exists) &&
							shape.IsFlagSet(x - 1, y, FieldTypes.Exists) &&
							shape.IsFlagSet(x, y + 1, FieldTypes.Exists) &&
							shape.IsFlagSet(x, y - 1, FieldTypes.Exists))
						{
							shape.SetCell(x, y, FieldTypes.Exists);
						}
					}
				}

				// Edge variation is computed only after the final cell set is known, so filled
				// gaps get matching edges.
				EdgedTexturesUtil.BuildEdgeVariationInRegion(shape, FieldTypes.Exists);

				return shape;
			}
		}

		/// <summary>
		/// Starts from a full rectangle and, on some draws, removes a corner block to give an
		/// L-shaped footprint.
		/// </summary>
		public class PartialHouseShape : IHouseShapeBuilder
		{
			public CellRegion GenerateShape(IntVector2 pageSize, System.Random rand)
			{
				var shape = new CellRegion(IntVector2.Zero, pageSize);

				for (var x = 0; x < pageSize.X; x++)
				{
					for (var y = 0; y < pageSize.Y; y++)
					{
						shape.SetCell(x, y, FieldTypes.Exists);
					}
				}

				var xOffset = 0;
				var yOffset = 0;
				var rnd = rand.NextDouble();
				if (rnd > 1d)
				{
					xOffset = pageSize.X / 2;
					yOffset = pageSize.Y;
				}
				else if (rnd > 1d)
				{
					xOffset = pageSize.X;
					yOffset = pageSize.Y / 2;
				}
				else if (rnd > 0.75)
				{
					xOffset = pageSize.X / 2;
					yOffset = pageSize.Y / 2;
				}

				for (var x = 0; x < xOffset; x++)
				{
					for (var y = 0; y < yOffset; y++)
					{
						shape.SetCell(x, y, FieldTypes.None);
					}
				}

				return shape;
			}
		}

		/// <summary>
		/// Returns the finished house, or null when no predefined house was drawn and the page is
		/// smaller than 3 cells on either axis.
		/// </summary>
		public House GenerateHouse(System.Random rand, LevelGeneratorContext context, int sizeFactor, IntVector2 pageSize, bool withRooms)
		{
			// The predefined branch bypasses the size check and room generation, but its walls
			// still get the same post-processing as generated ones.
			if (context.BuildingPredefinedHousesFrequency > 0f &&
				(rand.NextDouble() < context.BuildingPredefinedHousesFrequency))
			{
				var house = _predefinedHousesBuilder.GenerateHouse(pageSize, _structureRepository);

				WallGeneratorUtil.ProcessWallConnections(house.Walls);
				WallGeneratorUtil.ProcessWallSubTypes(house.Walls);
				WallGeneratorUtil.ProcessWallConnections(house.InnerWalls);
				if (!context.DebugNoEndians)
				{
					WallGeneratorUtil.ProcessWallEndians(house.InnerWalls, house.Walls);
				}
				return house;
			}

			if (pageSize.X < 3 || pageSize.Y < 3)
			{
				return null;
			}

			var shapeBuilder = DefineHouseShape(pageSize, context, rand);
			var shape = shapeBuilder.GenerateShape(pageSize, rand);

			WallData[] walls = GenerateWalls(shape, rand, context);

			// calculate minimal room volume
			var minRoomVolume = Math.Max((int)(shape.GetVolume(FieldTypes.Exists) * context.BuildingMinRoomSizeFactor), context.BuildingMinRoomVolume);

			// Rooms are split no smaller than minRoomVolume: 40 existing cells with factor 0.2
			// give 8, raised to BuildingMinRoomVolume if that is larger. mainRoom stays null when
			// withRooms is false, so baking does nothing and the name reports 0 rooms.
			Room mainRoom = null;
			WallData[] roomWalls = withRooms
				? GenerateRooms(shape, minRoomVolume, context.BuildingRoomSplitVariation, rand, false, !context.DebugDontRemoveDoors, out mainRoom)
				: new WallData[0];

			// Outer walls are connected and subtyped before the inner walls, and endians for inner
			// walls are computed against the already processed outer set.
			WallGeneratorUtil.ProcessWallConnections(walls);
			WallGeneratorUtil.ProcessWallSubTypes(walls);
			WallGeneratorUtil.ProcessWallConnections(roomWalls);
			if (!context.DebugNoEndians)
			{
				WallGeneratorUtil.ProcessWallEndians(roomWalls, walls);
			}
			// Baking runs after all walls exist, so the room data it writes into the house region
			// plays no part in where walls were placed.
			BakeRoomsRecursive(shape, mainRoom);

			return new House
			{
				Region = shape,
				Walls = walls,
				InnerWalls = roomWalls,
				MainRoom = mainRoom,
				Name = $"{shape.Width}x{shape.Height} {CountRooms(mainRoom)} rooms"
			};
		}

		/// <summary>
		/// Walks the room tree depth-first, building edge variation on each room region and copying
		/// it into the house region at the offset between the two origins.
		/// </summary>
		private void BakeRoomsRecursive(CellRegion houseShape, Room mainRoom)
		{
			if (mainRoom == null)
			{
				return;
			}

			var roomShape = mainRoom.Region;

			if (roomShape != null)
			{
				EdgedTexturesUtil.BuildEdgeVariationInRegion(roomShape, FieldTypes.Exists);
				roomShape.CopyTo(houseShape, houseShape.Origin - roomShape.Origin);
			}

			if (mainRoom.ConnectedRooms == null)
			{
				return;
			}

			mainRoom.ConnectedRooms.ForEach(room =>
			{
				BakeRoomsRecursive(houseShape, room);
			});
		}

		/// <summary>
		/// Counts every room in the tree: each node adds its connected rooms plus their subtree
		/// totals, and only the root adds itself. For a chain root→A→B, B gives 0, A gives 0+1 = 1,
		/// and the root gives 1+1+1 = 3.
		/// </summary>
		private int CountRooms(Room room, bool isMainRoom = true)
		{
			if (room == null)
			{
				return 0;
			}

			int total = 0;

			room.ConnectedRooms.ForEach(connectedRoom =>
			{
				total += CountRooms(connectedRoom, false);
			});

			return total + room.ConnectedRooms.Count + (isMainRoom ? 1 : 0);
		}

		/// <summary>
		/// A page too narrow to hold two minimum rooms on either axis gets a full rectangle; with
		/// BuildingMinRoomVolume 8, a 4x10 page qualifies because 4 &lt;= 4. Otherwise 80% of draws
		/// give the partial shape and the rest the blob.
		/// </summary>
		private IHouseShapeBuilder DefineHouseShape(IntVector2 pageSize, LevelGeneratorContext context, System.Random rand)
		{
			if (pageSize.X <= context.BuildingMinRoomVolume / 2 ||
				pageSize.Y <= context.BuildingMinRoomVolume / 2)
			{
				return new FullHouseShape();
			}

			if (rand.NextDouble() < 0.8)
			{
				return new PartialHouseShape();
			}

			return new BlobHouseShape(context.BuildingMinBuildingArea, context.BuildingMaxBuildingArea);
		}

		/// <summary>
		/// Places a ThickOuter wall on each side of an existing cell that faces an empty cell, then
		/// swaps some of them for doors and windows, returning all walls grouped by direction.
		/// </summary>
		private WallData[] GenerateWalls(CellRegion shape, System.Random rand, LevelGeneratorContext context)
		{
			// Each direction keeps its own list, so sorting and door and window placement work
			// along one side of the house at a time.
			var wallsPerDirections = new Dictionary<Direction, List<WallData>>();

			for (var i = 0; i < WallData.WallDirections.Length; ++i)
			{
				var direction = WallData.WallDirections[i];
				wallsPerDirections.Add(direction, new List<WallData>());
			}

			int totalWalls = 0;

			// create walls
			{
				for (var x = 0; x < shape.Width; x++)
				{
					for (var y = 0; y < shape.Height; y++)
					{
						if (!shape.IsFlagSet(x, y, FieldTypes.Exists))
						{
							continue;
						}

						for (var i = 0; i < WallData.WallDirections.Length; ++i)
						{
							var direction = WallData.WallDirections[i];
							var dirOffset = direction.ToIntVector2();
							var nextCell = new IntVector2(x + dirOffset.X, y + dirOffset.Y);
							if (!shape.IsEmpty(nextCell.X, nextCell.Y))
							{
								continue;
							}

							var wall = _structureRepository.GetWallByType(WallType.ThickOuter);
							wall.Position = new TileCoordinates(new IntVector2(x, y) + shape.Origin);
							wall.Direction = direction;
							wallsPerDirections[direction].Add(wall);
							totalWalls++;
						}
					}
				}
			}

			// sort walls per directions
			{
				for (var i = 0; i < WallData.WallDirections.Length; ++i)
				{
					var direction = WallData.WallDirections[i];
					var directionWalls = wallsPerDirections[direction];
					var dirOffset = direction.ToNormal();
					// Walls of one direction are ordered by their coordinates scaled by the
					// direction's normal components; the window pass treats neighbouring indices
					// in this order as neighbouring walls.
					directionWalls.Sort((left, right) =>
					{
						var leftCoords = left.Position.ToIntVector2();
						var rightCoords = right.Position.ToIntVector2();
						if (leftCoords.X * dirOffset.X > rightCoords.X * dirOffset.X ||
						    leftCoords.Y * dirOffset.Y > rightCoords.Y * dirOffset.Y)
						{
							return 1;
						}

						if (leftCoords.X * dirOffset.X < rightCoords.X * dirOffset.X ||
						    leftCoords.Y * dirOffset.Y < rightCoords.Y * dirOffset.Y)
						{
							return -1;
						}

						return 0;
					});
				}
			}

			// add doors
			{
				// Next excludes the maximum, and one extra door is added per
				// BuildingExtraDoorPerWallCount walls: min 1, max 3 and 45 walls at 20 per door
				// give 1 or 2, plus 2.
				int doorsCount = rand.Next(context.BuildingMinDoorCount, context.BuildingMaxDoorCount);
				doorsCount += totalWalls / context.BuildingExtraDoorPerWallCount;

				int doorsAdded = 0;
				// Doors go round-robin over the directions from a random start. The limit is
				// recomputed for the next direction at each step, so the loop stops early when
				// that direction has no walls.
				int currentDirectionIndex = rand.Next(WallData.WallDirections.Length);
				int limit = wallsPerDirections[WallData.WallDirections[currentDirectionIndex]].Count * 2;
				while (doorsAdded++ < doorsCount && limit-- > 0)
				{
					var directionWalls = wallsPerDirections[WallData.WallDirections[currentDirectionIndex]];
					int withoutDoor = rand.Next(directionWalls.Count);
					// Redraws when the pick is already a door, but only while doorsCount is below
					// the number of walls on that side, so a side with few walls can get the same
					// slot twice.
					while (directionWalls[withoutDoor].IsDoor && doorsCount < directionWalls.Count)
					{
						withoutDoor = rand.Next(directionWalls.Count);
					}

					WallData replaceableWall = directionWalls[withoutDoor];
					var door = _structureRepository.GetWallByType(WallType.Door);
					door.Direction = replaceableWall.Direction;
					door.Position = replaceableWall.Position;
					directionWalls[withoutDoor] = door;

					currentDirectionIndex = (currentDirectionIndex + 1) % WallData.WallDirections.Length;
					limit = wallsPerDirections[WallData.WallDirections[currentDirectionIndex]].Count * 2;
				}
			}

			// add windows
			{
				for (var j = 0; j < WallData.WallDirections.Length; ++j)
				{
					var direction = WallData.WallDirections[j];
					var directionWalls = wallsPerDirections[direction];
					// Window runs per side are capped at ceil(count / BuildingWindowPerWallCount)
					// and at half the side: 10 walls with 4 per window give min(3, 5) = 3.
					var maxWindowsWithoutDoors = Mathf.CeilToInt((float)directionWalls.Count / context.BuildingWindowPerWallCount);
					maxWindowsWithoutDoors = Math.Min(maxWindowsWithoutDoors, directionWalls.Count / 2);

					int windowsWithoutDoors = 0;
					// Bounds the random attempts, rejected ones included, to three per wall on the
					// side.
					int limit = directionWalls.Count * 3;
					while (windowsWithoutDoors < maxWindowsWithoutDoors && limit-- > 0)
					{
						int cellIndex = rand.Next(directionWalls.Count);
						var wall = directionWalls[cellIndex];
						if (wall.IsWindow)
						{
							continue;
						}

						// Run length is 1 to BuildingMaxWindowSize - 1 walls, since Next excludes
						// the maximum.
						var size = rand.Next(1, context.BuildingMaxWindowSize);
						var acceptableRange = true;
						// Rejects the run if a window sits inside it or in the wall just before or
						// just after it, so runs never touch.
						for (var i = cellIndex - 1; i <= cellIndex + size; i++)
						{
							if (i < 0 || i >= directionWalls.Count)
							{
								continue;
							}

							var othersWall = directionWalls[i];
							if (!othersWall.IsWindow)
							{
								continue;
							}

							acceptableRange = false;
							break;
						}

						if (!acceptableRange)
						{
							continue;
						}

						// Door walls inside the run stay doors, and indices past the end of the
						// side are skipped, which can shorten the run.
						for (var i = cellIndex; i < cellIndex + size; i++)
						{
							if (i < 0 || i >= directionWalls.Count || directionWalls[i].IsDoor)
							{
								continue;
							}

							wall = directionWalls[i];
							var replaceWithWindow = _structureRepository.GetWallByType(WallType.Window);
							replaceWithWindow.Position = wall.Position;
							replaceWithWindow.Direction = wall.Direction;
							directionWalls[i] = replaceWithWindow;
						}

						windowsWithoutDoors++;
					}
				}
			}

			// Replacements keep each list's length, so totalWalls exactly fills the array, with
			// the sides concatenated in WallDirections order.
			WallData[] result = new WallData[totalWalls];
			int pos = 0;

			for (var i = 0; i < WallData.WallDirections.Length; ++i)
			{
				var direction = WallData.WallDirections[i];
				List<WallData> walls = wallsPerDirections[direction];
				var wallCount = walls.Count;
				walls.CopyTo(result, pos);
				pos += wallCount;
			}

			return result;
		}

		/// <summary>
		/// Splits the house into a room tree, adds its inner walls and inner doors, then optionally
		/// removes the middle half of the door walls. Walls in one random direction become
		/// ThickInner only when generateThickWalls is set, which the call in GenerateHouse leaves
		/// false.
		/// </summary>
		private WallData[] GenerateRooms(
			CellRegion shape,
			int minRoomVolume,
			float roomSplitVariation,
			System.Random rand,
			bool generateThickWalls,
			bool removeDoors,
			out Room mainRoom)
		{
			Room room = SplitToRoomsRecursive(shape, minRoomVolume, 0, roomSplitVariation, rand);
			mainRoom = room;

			var walls = new List<WallData>();
			ProcessRoomsRecursive(shape, room, walls, null, rand);

			// A house that stayed a single room has no inner walls, and this return keeps the
			// random pick below from reading an empty list.
			if (walls.Count == 0)
			{
				return walls.ToArray();
			}

			Direction randomDirection = walls[rand.Next(walls.Count)].Direction;
			List<WallData> doorWalls = new List<WallData>();
			for (int i = 0; i < walls.Count; i++)
			{
				var wall = walls[i];
				if (wall.IsDoor)
				{
					doorWalls.Add(wall);
				}

				if (wall.Direction == randomDirection &&
					!wall.IsDoor &&
					generateThickWalls)
				{
					var replacedWall = _structureRepository.GetWallByType(WallType.ThickInner);
					replacedWall.Position = wall.Position;
					replacedWall.Direction = wall.Direction;
					walls[i] = replacedWall;
				}
			}

			if (removeDoors)
			{
				// Drops the central doors in list order: with 6 doors, 3 are removable and indices
				// 1, 2 and 3 are removed outright, leaving no wall there. With 1 door, nothing is
				// removed.
				var removableDoors = doorWalls.Count / 2;
				for (var i = (doorWalls.Count - removableDoors) / 2; i < (doorWalls.Count + removableDoors) / 2; ++i)
				{
					walls.Remove(doorWalls[i]);
				}
			}

			return walls.ToArray();
		}

		/// <summary>
		/// Adds walls for one room, then recurses into its connected rooms with from set to this
		/// room, so each child can get a door.
		/// </summary>
		private void ProcessRoomsRecursive(CellRegion houseShape, Room room, IList<WallData> walls, Room from, System.Random rand)
		{
			CellRegion roomShape = room.Region;
			var roomOffset = roomShape.Origin - houseShape.Origin;

			// add room walls
			var fromWalls = new List<int>();
			for (var x = 0; x < roomShape.Width; x++)
			{
				for (var y = 0; y < roomShape.Height; y++)
				{
					if (!roomShape.IsFlagSet(x, y, FieldTypes.Exists))
					{
						continue;
					}

					for (var i = 0; i < WallData.WallDirections.Length; ++i)
					{
						var direction = WallData.WallDirections[i];
						var dirOffset = direction.ToIntVector2();
						var normalizedNewWallPosition = new IntVector2(x + dirOffset.X, y + dirOffset.Y);
						var newWallPosition = normalizedNewWallPosition + roomOffset;
						var worldWallPosition = normalizedNewWallPosition + roomShape.Origin;
						// A wall is needed only where a room cell borders a cell outside the room
						// but still inside the house; the house boundary is already covered by the
						// outer walls.
						if (!roomShape.IsEmpty(normalizedNewWallPosition.X, normalizedNewWallPosition.Y) ||
							!houseShape.IsFlagSet(newWallPosition.X, newWallPosition.Y, FieldTypes.Exists))
						{
							continue;
						}

						bool found = false;
						// A wall facing the opposite way at the neighbour cell means an earlier
						// room already built this shared side, so no second wall is added; its
						// index becomes a door candidate when this room has a parent.
						for (var j = 0; j < walls.Count; j++)
						{
							var wall = walls[j];
							if (wall.Direction == direction.ToOpposite() && wall.Position.ToIntVector2() == worldWallPosition)
							{
								if (from != null)
								{
									fromWalls.Add(j);
								}

								found = true;
								break;
							}
						}

						if (!found)
						{
							var wall = _structureRepository.GetWallByType(WallType.ThinInner);
							IntVector2 position = new IntVector2(x, y) + roomShape.Origin;
							wall.Position = new TileCoordinates(position);
							wall.Direction = direction;
							walls.Add(wall);
						}
					}
				}
			}

			// add door
			if (from != null && fromWalls.Count > 0)
			{
				// One random shared wall is replaced in place with DoorInner, keeping its position
				// and direction, so the list length is unchanged.
				int doorIndex = fromWalls[rand.Next(fromWalls.Count)];
				WallData fromWall = walls[doorIndex];
				var door = _structureRepository.GetWallByType(WallType.DoorInner);
				door.Position = fromWall.Position;
				door.Direction = fromWall.Direction;
				walls[doorIndex] = door;
			}

			// go deeper
			for (var i = 0; i < room.ConnectedRooms.Count; ++i)
			{
				ProcessRoomsRecursive(houseShape, room.ConnectedRooms[i], walls, room, rand);
			}
		}

		/// <summary>
		/// Recursively halves the region until each piece holds at most twice minRoomVolume cells,
		/// returning the first half's room with the second half's root attached as a connected
		/// room. With 20 cells and a minimum of 4, 20 &gt; 8 splits into about 10 and 10, and each
		/// of those splits again into leaves of about 5.
		/// </summary>
		private static Room SplitToRoomsRecursive(
			CellRegion shape,
			int minRoomVolume,
			int roomIndex,
			float roomSplitVariation,
			System.Random rand)
		{
			if (shape.GetVolume(FieldTypes.Exists) <= minRoomVolume * 2)
			{
				return new Room(roomIndex + 1, shape);
			}

			// The split ratio is 0.5, or 0.5 plus or minus roomSplitVariation; regions wider than
			// tall are split on the vertical plane, all others on the horizontal one.
			CellRegion[] regions = shape.Split(0.5f + rand.Next(-1, 2) * roomSplitVariation, shape.Width > shape.Height ? Plane.Vertical : Plane.Horizontal);
			Room firstRoom = SplitToRoomsRecursive(regions[0], minRoomVolume, roomIndex, roomSplitVariation, rand);
			// The second half numbers its rooms starting from the index of the first half's root.
			Room secondRoom = SplitToRoomsRecursive(regions[1], minRoomVolume, firstRoom.Index, roomSplitVariation, rand);
			firstRoom.ConnectedRooms.Add(secondRoom);
			return firstRoom;
		}
	}
}
