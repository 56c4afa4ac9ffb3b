/*
 * Lays out one house per region and later fills its rooms with structures. GenerateRegion asks the
 * house builder for a house sized to the region, stamps its floor cells and walls into the page in
 * page coordinates, then grasses the rest of the region. DecorateRegion later walks every house on
 * the page depth-first from its main room, gives each room a category in rotation, and places
 * structures of that category on random room cells. A rule chosen by each structure's ruleset id
 * checks placement, and its CanPlace records the wall used for the PostPlaceActions call that
 * follows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelInit;
using Apocalypse.View.Utils;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.LevelGen.Generators 
{
	// most basic generator. creates house
    public class HouseGenerator : IGenerator
    {
        readonly HouseBuilder _houseBuilder;
        readonly LevelGeneratorContext _levelGeneratorContext;
        readonly StructureRepository _structureRepository;
		[Inject]
		[SuppressMessage("ReSharper", "CanBeReplacedWithTryCastAndCheckForNull")]
		public HouseGenerator(HouseBuilder houseBuilder, LevelGeneratorContext levelGeneratorContext, StructureRepository structureRepository)
        {
            _houseBuilder = houseBuilder;
            _levelGeneratorContext = levelGeneratorContext;
	        _structureRepository = structureRepository;
        }

        /// <summary>
        /// Created on first use from the context seed and then kept, so later regions continue the
        /// same random sequence instead of restarting it.
        /// </summary>
        private System.Random _random;

        /// <summary>
        /// Builds one house sized to the region, stores it on the page only when the builder
        /// returns a house, and stamps floors and walls only for a non-null house. Grass is added
        /// afterwards so it can skip house floor cells. Always returns true.
        /// </summary>
        public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region, Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator)
        {
            _random = _random ?? new System.Random(_levelGeneratorContext.IntSeed);

	        // The builder gets the region's size as the house footprint; room generation is off
	        // when DebugNoRooms is set.
	        var house = _houseBuilder.GenerateHouse
		        (_random, _levelGeneratorContext, 1
		        , new WorldPosition(region.SizeX, region.SizeY).ToIntVector2()
				, !_levelGeneratorContext.DebugNoRooms);

	        if(house != null)
		        page.Houses.Add(house);
	        // Page minimum minus region minimum: for a page starting at x 0 and a region at x 16
	        // this is -16, and FillInHouse negates or combines it to move house coordinates into
	        // page coordinates.
	        var pageToRegionOffset = new WorldPosition(page.WorldRect.XMin - region.XMin, page.WorldRect.YMin - region.YMin);
	        if(house != null)
				FillInHouse(page, pageToRegionOffset, house);
	        AddGrass(page, region);
	        return true;
        }

	    /// <summary>
	    /// Every region cell gets grass except house floor cells. Edges are then detected for
	    /// grass, with house floor passed as the extra texture type.
	    /// </summary>
	    private void AddGrass(PageData page, WorldRect rect)
	    {
			var grassSurface = SurfaceTypes.Grass;
		    grassSurface.EdgeType = EdgeType.Cross;
		    foreach (var worldPosition in rect.EnumerateCells())
		    {
			    var cell = page.GetCellAbsolute(worldPosition);
			    // A missing cell makes the null-conditional compare as not true, so it gets grass
			    // too.
			    if(cell?.Floor.IsHouseFloor() == true)
				    continue;
			    page.SetCellFloorSafe(worldPosition, grassSurface);
		    }
		    EdgedTexturesUtil.DetectEdges(page, TextureType.Grass, false, new []{TextureType.HouseFloor});
	    }

        /// <summary>
        /// Decorates every house on the page, including ones added by earlier regions. GenerateRegion
        /// adds no null house, so none reaches DecorateHouse.
        /// </summary>
        public void DecorateRegion(LevelData levelData, PageData page, WorldRect region)
        {
	        page.Houses.ForEach(house => DecorateHouse(house, page, region));
        }

        /// <summary>
        /// Each page cell x maps to house cell x + houseToPageOffset.X: with the region at page x
        /// 16 and house origin 0, the offset is -16, so page cell 20 reads house cell 4.
        /// </summary>
        void FillInHouse(PageData data, WorldPosition pageToRegionOffset, House house)
        {
            var r = house.Region;
			var pageSize = data.Size;
			var houseToPageOffset = pageToRegionOffset.ToIntVector2() - house.Region.Origin;
            var worldToPageOffset = new IntVector2((int) data.WorldRect.XMin, (int) data.WorldRect.YMin);
            // Region minimum minus page minimum, which moves house-local wall positions into page
            // coordinates.
            var houseRegionToPageOffset = pageToRegionOffset.ToIntVector2()*-1;

			var pageToRoomOffset = pageToRegionOffset.ToIntVector2();
            var rooms = new List<CellRegion>();
			
            house.ForEachRoom(room => { rooms.Add(room.Region); });
	        // apply walls and floors
			for (int x = 0; x < pageSize.X; x++)
				for (int y = 0; y < pageSize.Y; y++)
				{
					var cell = r.GetCell(x + houseToPageOffset.X, y + houseToPageOffset.Y, 0);
					// Zero means the house has nothing at this cell, so page cells outside the
					// footprint keep their floor.
					if(cell == 0) continue;
					// A missing page cell is created so the house floor can still be written.
					var pageCell = data.GetCellSafe(x, y) ?? new CellData();
					var floor = SurfaceTypes.HouseFloor;
					floor.EdgeType = (EdgeType) EdgedTexturesUtil.GetVariation(cell);
					// Variation is the index of the first room whose region has flag 65536 at this
					// cell, plus one; a cell in no room gets FindIndex -1, plus 1, so 0.
					floor.Variation = rooms.FindIndex(roomRegion =>
						roomRegion.IsFlagSet(x - roomRegion.Origin.X + pageToRoomOffset.X, y - roomRegion.Origin.Y + pageToRoomOffset.Y, 65536))
						+ 1;
					pageCell.Floor = floor;
					data.SetCellSafe(x, y, pageCell);
				}
			// Walls outside the page bounds are dropped. A kept wall's position is rewritten to
			// page coordinates before AddWall, which also receives the page's world origin.
			for (int i = 0; i < house.Walls.Length; i++)
			{
				var wallData = house.Walls[i];
				var wallCoord = wallData.Position.ToIntVector2() + houseRegionToPageOffset;
				if(wallCoord.X < 0 || wallCoord.Y < 0 || wallCoord.X >= data.Size.X ||
				   wallCoord.Y >= data.Size.Y)
					continue;
				wallData.Position = new TileCoordinates(wallCoord);
				data.AddWall(wallData, worldToPageOffset);
			}
	        
			// Inner walls get the same bounds check and conversion as outer walls.
			for (int i = 0; i < house.InnerWalls.Length; i++)
			{
				var wallData = house.InnerWalls[i];
				var wallCoord = wallData.Position.ToIntVector2() + houseRegionToPageOffset;
				if(wallCoord.X < 0 || wallCoord.Y < 0 || wallCoord.X >= data.Size.X ||
				   wallCoord.Y >= data.Size.Y)
					continue;
				wallData.Position = new TileCoordinates(wallCoord);
				data.AddWall(wallData, worldToPageOffset);
			}
			// worldToPageOffset minus houseToPageOffset works out to the region's world minimum
			// plus the house origin, so the world rectangle lands where the floor was stamped.
			house.WorldRect = WorldRect.FromCellRegion(house.Region, worldToPageOffset - houseToPageOffset);
        }

        /// <summary>
        /// Seeding from the context seed plus the hashes of page origin and house origin makes a
        /// house's decoration repeat for the same seed and position, however many houses were
        /// decorated before it.
        /// </summary>
        private void DecorateHouse(House house, PageData page, WorldRect region)
        {
            var houseRelativeToPage = region.Min - page.WorldRect.Min;
            var houseOffset = houseRelativeToPage.ToIntVector2();
            var houseOrgInPage = house.Origin + houseOffset;
            var random = new System.Random(
	            _levelGeneratorContext.IntSeed + page.Origin.GetHashCode() + house.Origin.GetHashCode()
			);
	        // Reset per house so each main room gets inner, then kitchen and utility, and round
	        // again in depth-first visit order.
	        _roomTypeCounter = 0;
	        DecorateRoomsRecursive(house, house.MainRoom, page, region, houseOrgInPage, random);

	        page.Structures.ForEach(ProcessVents);
        }
	    
	    void ProcessVents(StructureData structure)
	    {
		    if (structure.Uid == "vent outside")
		    {
				
		    }
	    }

        private readonly string[] _roomTypes = {"inner", "kitchen", "utility"};
        private int _roomTypeCounter;
        
	    /// <summary>
	    /// Decorates the room, then each connected room recursively. Every child gets the same
	    /// house-to-page offset and adds its own region origin, and the shared counter picks the
	    /// category by visit order.
	    /// </summary>
	    private void DecorateRoomsRecursive(House house, Room room, PageData page, WorldRect rect, IntVector2 houseToPage, System.Random random)
	    {
		    DecorateRoom(house, room, page, rect, houseToPage + room.Region.Origin, random, _roomTypes[_roomTypeCounter%_roomTypes.Length]);
		    _roomTypeCounter++;
		    if(room.ConnectedRooms == null || room.ConnectedRooms.Count == 0)
			    return;
		    room.ConnectedRooms.ForEach(childRoom =>
			    DecorateRoomsRecursive(house, childRoom, page, rect, houseToPage, random));
	    }

	    /// <summary>
	    /// Null, empty and unknown ruleset ids all get the default rule. Rule instances are static,
	    /// so one instance serves every structure with that id.
	    /// </summary>
	    public static class InnerStructurePlacementRules
	    {
		    public static IInnerStructurePlacementRule GetPlacementRule(string rulesetId)
		    {
				if(string.IsNullOrEmpty(rulesetId)) return DefaultRuleset;
			    if (!Ruleset.ContainsKey(rulesetId)) return DefaultRuleset;
			    return Ruleset[rulesetId];
		    } 
		    
		    private static readonly IInnerStructurePlacementRule DefaultRuleset = new DefaultPlacementRule();
		    
			private static readonly Dictionary<string, IInnerStructurePlacementRule> Ruleset =
				new Dictionary<string, IInnerStructurePlacementRule>
				{
					{"default", DefaultRuleset},
					{"wardrobe", new WardrobePlacementRule()}, 
					{"table", new TablePlacementRule()},
					{"vent", new VentPlacementRule()}
				};
	    }
		
	    /// <summary>
	    /// CanPlace may move the structure's origin while testing. DecorateRoom calls
	    /// PostPlaceActions only after CanPlace returned true for the same structure.
	    /// </summary>
	    public interface IInnerStructurePlacementRule
	    {
		    bool CanPlace(StructureData structure, IEnumerable<WallData> walls, PageData page);
		    IEnumerable<Direction> PossibleDirections(StructureData structure, System.Random random);
		    void PostPlaceActions(StructureData structure, PageData page, StructureRepository structureRepository);
	    }

		class DefaultPlacementRule : IInnerStructurePlacementRule
		{
			/// <summary>
			/// Wall the last successful CanPlace moved the structure against; because the instance
			/// is reused, it only describes the structure just tested.
			/// </summary>
			protected WallData _attachedWall;
			
			/// <summary>
			/// Any door among the cell's walls rejects the cell outright. Otherwise each wall that
			/// isn't skipped is tried from the starting origin: the structure is pushed toward that
			/// wall and accepted at the first position that fits on the page.
			/// </summary>
			public virtual bool CanPlace(StructureData structure, IEnumerable<WallData> walls, PageData page)
			{
				if (walls == null) return false;

				foreach (var wallData in walls)
					if(CriticalWallCheck(structure, wallData))
						return false;

				var temp = structure.Origin;
				foreach (var wallData in walls)
				{
					if(SkipWallCheck(structure, wallData))
						continue;
					// Restoring the starting origin keeps moves toward earlier walls from adding
					// up.
					structure.Origin = temp;
					structure.Origin =
						StructureUtil.MoveStructureCloserToWall(structure, wallData, structure.Orientation.ToOpposite());
					if (StructureUtil.CanFitStructureToPage(structure, page))
					{
						_attachedWall = wallData;
						return true;
					}
				}
				return false;
			}

			public virtual IEnumerable<Direction> PossibleDirections(StructureData structure, System.Random random) =>
				DirectionExtensions.EnumerateRandom(random);

			public virtual void PostPlaceActions(StructureData structure, PageData page, StructureRepository structureRepository)
			{
			}
			
			protected virtual bool CriticalWallCheck(StructureData structure, WallData wall) => wall.IsDoor;
			protected virtual bool SkipWallCheck(StructureData structure, WallData wall) =>
				wall.Direction != structure.Orientation.ToOpposite() || wall.IsWindow;
		}

		/// <summary>
		/// Wardrobes are tried facing South, then West, in that order; the random source is not
		/// used.
		/// </summary>
		class WardrobePlacementRule : DefaultPlacementRule
		{
			public override IEnumerable<Direction> PossibleDirections(StructureData structure, System.Random random)
			{
				yield return Direction.South;
				yield return Direction.West;
			}
		}
		
		/// <summary>
		/// Tables may stand against windows; only the wall direction is checked.
		/// </summary>
		class TablePlacementRule : DefaultPlacementRule
		{
			protected override bool SkipWallCheck(StructureData structure, WallData wall) =>
				wall.Direction != structure.Orientation.ToOpposite();
		}
		
		/// <summary>
		/// Vents attach only to outside walls that face them and are not windows.
		/// </summary>
		class VentPlacementRule : DefaultPlacementRule
		{
			protected override bool SkipWallCheck(StructureData structure, WallData wall)
			{
				if(base.SkipWallCheck(structure, wall)) return true;
				if(!wall.IsOutside) return true;

				_attachedWall = wall;
				return false;
			}

			/// <summary>
			/// Places the outside vent one step beyond the inside one along its orientation, facing
			/// back, and pushes it toward the same wall. Nothing is added if the id is unknown, no
			/// wall was recorded or it doesn't fit.
			/// </summary>
			public override void PostPlaceActions(StructureData structure, PageData page, StructureRepository structureRepository)
			{
				var outside = structureRepository.GetById("Vent Outside");
				if(outside == null) return;
				if(_attachedWall == null) return;
				
				outside.Orientation = structure.Orientation.ToOpposite();
				outside.Origin = structure.Origin + WorldPosition.FromVector2(structure.Orientation.ToVector2());
				outside.Origin =
					StructureUtil.MoveStructureCloserToWall(outside, _attachedWall, outside.Orientation.ToOpposite());
				if (!StructureUtil.CanFitStructureToPage(outside, page)) return;
				page.AddStructure(outside);
			}
		}
		
        /// <summary>
        /// Cells are drawn at random, each at most once, and pass with chance
        /// IndoorStructureProbabilty. Structures are then tried in random order, each in its rule's
        /// directions, and the first placement ends work on that cell. The loop stops when cells
        /// run out or structures.Count reaches zero.
        /// </summary>
        private void DecorateRoom(House house, Room room, PageData page, WorldRect rect, IntVector2 roomToPage, System.Random random, string roomCategory)
        {
	        var positions = new List<IntVector2>();

			// Only room cells with flag 65536 are candidates, shifted from room-local to page
			// coordinates.
			foreach (var offset in room.Region.EnumerateCells(65536)) 
				positions.Add(offset + roomToPage);
	        
			var structures = new StructureGeneratorLimited(0.80f);
            structures.AddItems(_structureRepository.GetAllByCategory(roomCategory));
            
	        while (positions.Count > 0 && structures.Count > 0)
	        {
		        var index = random.Next(0, positions.Count);
		        var roomToStart = positions[index];
		        positions.RemoveAt(index);
		        var structurePosition = page.PageToWorld(roomToStart);
				var cell = page.GetCellSafe(roomToStart.X, roomToStart.Y);
				if(cell == null) continue;
				
				// With a probability of 0.3, for example, about 70 percent of drawn cells get
				// nothing.
				if(random.NextDouble() >= _levelGeneratorContext.IndoorStructureProbabilty)
					continue;
				
				foreach (var structureConfig in structures.EnumerateRandom(random))
				{
					var placed = false;
					var structureData = _structureRepository.GetById(structureConfig.Id);
					structureData.Origin = structurePosition;

					var rule = InnerStructurePlacementRules.GetPlacementRule(structureData.RulesetId);
					foreach (var direction in rule.PossibleDirections(structureData, random))
					{
						structureData.Orientation = direction;
						// Only the start cell's walls are passed to the rule.
						if (!rule.CanPlace(structureData, cell.Walls, page))
							continue;
						placed = true;
						page.AddStructure(structureData);
						structures.AddUsage(structureConfig);
						rule.PostPlaceActions(structureData, page, _structureRepository);
						break;
					}
					if(placed)
						break;
				}
	        }
        }
    }
}
