/*
 * Builds level cells from a texture map. Each still empty page cell is mapped to a pixel, and that
 * pixel's colour, matched against the colours in BitmapGeneratorSettings, chooses the floor
 * surface, the wall pieces and the structures. The map is centred on the world origin by an offset
 * of half the texture size. Initialize sets that offset together with the seeded random used for
 * wall hit points, so it must run before GenerateRegion. Walls found in a region are passed
 * through WallGeneratorUtil for connections and subtypes once the whole page is filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelInit;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.LevelGen.Instance
{
	public class BitmapGenerator : IGenerator, IInitializable
	{
		private readonly BitmapGeneratorSettings _bitmapGeneratorSettings;
		private readonly Texture2D _map;
		private readonly StructureRepository _structureRepository;

		[Inject]
		public BitmapGenerator(
			LevelGeneratorContext levelGeneratorContext,
			BitmapGeneratorSettings bitmapGeneratorSettings,
			StructureRepository structureRepository)
		{
			_map = bitmapGeneratorSettings.MapTexture;
			_bitmapGeneratorSettings = bitmapGeneratorSettings;
			_structureRepository = structureRepository;
			_levelGeneratorContext = levelGeneratorContext;
		}

		private System.Random _random;
		private IntVector2 _worldToBitmapOffset;
		private readonly LevelGeneratorContext _levelGeneratorContext;

		/// <summary>
		/// Fills only null cells, so cells set earlier are kept, and cells whose pixel lies outside
		/// the texture stay null. It always returns true.
		/// </summary>
		public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region, Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator)
		{
			var walls = new List<WallData>();

			var width = page.Cells.GetLength(0);
			var height = page.Cells.GetLength(1);

			for (int px = 0; px < width; px++)
			{
				for (int py = 0; py < height; py++)
				{
					CellData cellData = page.Cells[px, py];
					if (cellData != null)
					{
						continue;
					}

					IntVector2 worldPoint = page.Origin.Offset(px, py);
					// With a 256x256 map the offset is (128,128), so world (0,0) reads pixel
					// (128,128) and world (-128,-128) reads pixel (0,0).
					IntVector2 mapPoint = worldPoint + _worldToBitmapOffset;
					if (mapPoint.X < 0 ||
						mapPoint.X >= _map.width ||
						mapPoint.Y < 0 ||
						mapPoint.Y >= _map.height)
					{
						continue;
					}

					Color pixel = GetMapPixel(worldPoint.X, worldPoint.Y);

					var cell = new CellData();
					SurfaceData surfaceData = ParseFloor(pixel);
					if (surfaceData.IsGrass())
					{
						surfaceData.EdgeType = View.Utils.EdgeType.Cross;
					}

					cell.Floor = surfaceData;
					cell.Walls = ParseWalls(worldPoint, cell, pixel);
					if (cell.Walls != null)
					{
						walls.AddRange(cell.Walls);
					}

					IEnumerable<StructureData> structures = ParseStructures(pixel);
					foreach (StructureData structure in structures)
					{
						structure.Orientation = Direction.North;
						structure.Origin = new WorldPosition(worldPoint.X, worldPoint.Y);
						page.AddStructure(structure);
					}

					page.Cells[px, py] = cell;
				}
			}

			WallData[] wallInstances = walls.ToArray();
			WallGeneratorUtil.ProcessWallConnections(wallInstances);
			WallGeneratorUtil.ProcessWallSubTypes(wallInstances);

			return true;
		}

		public void DecorateRegion(LevelData levelData, PageData page, WorldRect region)
		{
			// Noop
		}

		public void Initialize()
		{
			_random = new System.Random(_levelGeneratorContext.IntSeed);
			_worldToBitmapOffset = new IntVector2(_map.width / 2, _map.height / 2);
		}

		/// <summary>
		/// Returns black for coordinates off the texture, so neighbour lookups at the map's border
		/// still resolve to a colour.
		/// </summary>
		private Color GetMapPixel(int x, int y)
		{
			x += _worldToBitmapOffset.X;
			y += _worldToBitmapOffset.Y;
			if (x < 0 ||
				x >= _map.width ||
				y < 0 ||
				y >= _map.height)
			{
				return Color.black;
			}

			return _map.GetPixel(x, y);
		}

		/// <summary>
		/// Matches on colour equality: wall, window and door colours all put house floor under the
		/// wall, and any unlisted colour becomes ground.
		/// </summary>
		private SurfaceData ParseFloor(Color color)
		{
			if (color == _bitmapGeneratorSettings.GrassColor)
			{
				return SurfaceTypes.Grass;
			}

			if (color == _bitmapGeneratorSettings.AsphaltColor)
			{
				return SurfaceTypes.Asphalt;
			}

			if (color == _bitmapGeneratorSettings.HouseFloorColor)
			{
				return SurfaceTypes.HouseFloor;
			}

			if (color == _bitmapGeneratorSettings.IndestructibleWallColor)
			{
				return SurfaceTypes.HouseFloor;
			}

			if (color == _bitmapGeneratorSettings.RegularWallColor)
			{
				return SurfaceTypes.HouseFloor;
			}

			if (color == _bitmapGeneratorSettings.WindowColor)
			{
				return SurfaceTypes.HouseFloor;
			}

			if (color == _bitmapGeneratorSettings.DoorColor)
			{
				return SurfaceTypes.HouseFloor;
			}

			return SurfaceTypes.Ground;
		}

		/// <summary>
		/// For wall-coloured pixels, adds one wall per direction whose neighbour pixel parses to a
		/// floor whose Type is not Unknown; any other pixel returns the cell's existing walls
		/// unchanged.
		/// </summary>
		private List<WallData> ParseWalls(IntVector2 worldPoint, CellData cell, Color color)
		{
			if (color != _bitmapGeneratorSettings.IndestructibleWallColor &&
				color != _bitmapGeneratorSettings.RegularWallColor &&
				color != _bitmapGeneratorSettings.WindowColor &&
				color != _bitmapGeneratorSettings.DoorColor)
			{
				return cell.Walls;
			}

			var walls = cell.Walls ?? new List<WallData>();

			var wallPosition = new TileCoordinates(worldPoint);
			WallType wallType = WallType.ThickOuter;
			if (color == _bitmapGeneratorSettings.DoorColor)
			{
				wallType = WallType.Door;
			}

			if (color == _bitmapGeneratorSettings.WindowColor)
			{
				wallType = WallType.Window;
			}

			for (var i = 0; i < WallData.WallDirections.Length; ++i)
			{
				var direction = WallData.WallDirections[i];
				var dirOffset = direction.ToIntVector2();
				var nextCell = new IntVector2(worldPoint.X + dirOffset.X, worldPoint.Y + dirOffset.Y);
				SurfaceData floor = ParseFloor(GetMapPixel(nextCell.X, nextCell.Y));
				if (floor.Type == SurfaceType.Unknown)
				{
					continue;
				}

				var wall = CreateWall(walls, wallType, direction, wallPosition);
				if (color == _bitmapGeneratorSettings.IndestructibleWallColor)
				{
					wall.DamageReduction = 1000f;
					wall.Hp = 1000000f;
				}
				else
				{
					// Regular walls keep 10% to 29% of their base hit points, so a base of 500
					// becomes 50 to 145.
					wall.Hp *= _random.Next(10, 30) / 100f;
				}
			}

			return walls;
		}

		/// <summary>
		/// Yields every binding that matches this colour and whose id resolves in the repository,
		/// so one pixel can place several structures.
		/// </summary>
		private IEnumerable<StructureData> ParseStructures(Color color)
		{
			StructureData structure;
			foreach (BitmapGeneratorSettings.StructureBinding binding in _bitmapGeneratorSettings.Structures)
			{
				if (binding.Color != color)
				{
					continue;
				}

				structure = _structureRepository.GetById(binding.StructureId);
				if (structure == null)
				{
					continue;
				}

				yield return structure;
			}
		}

		private WallData CreateWall(List<WallData> walls, WallType type, Direction direction, TileCoordinates position)
		{
			var wall = _structureRepository.GetWallByType(type);
			wall.Position = position;
			wall.Direction = direction;
			walls.Add(wall);
			return wall;
		}

		/// <summary>
		/// Converts 0-255 channels to the 0-1 range with full alpha: (255, 51, 0) gives (1, 0.2, 0,
		/// 1).
		/// </summary>
		public static Color ParseIntColor(int r, int g, int b)
		{
			return new Color(r / 255f, g / 255f, b / 255f, 1f);
		}
	}
}
