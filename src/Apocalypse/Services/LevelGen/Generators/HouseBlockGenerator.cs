/*
 * Generates a house block and then decorates it. GenerateRegion paves the region's left and bottom
 * edges and insets a house area from those sides by a road-derived distance. It splits that area
 * into blocks with concrete roads between them and hands each block through the nextGenerator
 * callback to either the garden square generator or the house generator. DecorateRegion places
 * outdoor structures on cells without house floor, then "bus stop" structures on ground points
 * along the region edge, then grassy pavement strips along the paved edges where they meet walls.
 * Both methods seed Random from the context seed plus the page origin's hash, so results repeat
 * for a page.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data;
using Apocalypse.Data.Geometry;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.PlacementRules;
using Apocalypse.View.Utils;
using UnityEngine;
using Zenject;
using Random = System.Random;

namespace Apocalypse.Services.LevelGen.Generators
{
    public class HouseBlockGenerator : IGenerator
    {
        private readonly GardenSquareGenerator _gardenSquareGenerator;
        private readonly World _world;
        private readonly HouseGenerator _houseGenerator;
        private readonly LevelGeneratorContext _levelGeneratorContext;
        private readonly StructureGenerator _structureGenerator;

        [Inject]
        public HouseBlockGenerator(
            HouseGenerator houseGenerator, 
            LevelGeneratorContext levelGeneratorContext, 
            StructureGenerator structureGenerator,
            GardenSquareGenerator gardenSquareGenerator,
            World world)
        {
            _houseGenerator = houseGenerator;
            _levelGeneratorContext = levelGeneratorContext;
            _structureGenerator = structureGenerator;
            _gardenSquareGenerator = gardenSquareGenerator;
            _world = world;
        }

        public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region,
            Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator)
        {
            // For example, spacing 3, road 2 and pavement 1 give 3 - 2 + 1 = 2. Spacing 1, road 4
            // and pavement 1 give -2, which is clamped to 0.
            int distanceToRoad = Mathf.Max(0, 
                _levelGeneratorContext.BuildingSpacing - _levelGeneratorContext.RoadSize +
                _levelGeneratorContext.RoadPavementSize);
            
            // Paves the left edge from region.Min up to YMax - 1 with start, middle and end edge
            // types; the next call does the same along the bottom edge up to XMax - 1.
            LevelGenUtil.SetFloorEdgeLine(page, region.Min, new WorldPosition(region.XMin, region.YMax - 1),
                SurfaceTypes.Pavement, EdgeType.BottomLeft, EdgeType.Left, EdgeType.TopLeft);
            LevelGenUtil.SetFloorEdgeLine(page, region.Min, new WorldPosition(region.XMax - 1, region.YMin),
                SurfaceTypes.Pavement, EdgeType.BottomLeft, EdgeType.Bottom, EdgeType.BottomRight);
            // Only the min sides are inset, leaving room for the pavement; the max sides stay at
            // the region's bounds.
            WorldRect houseRegion = new WorldRect(
                region.XMin + distanceToRoad,
                region.XMax,
                region.YMin + distanceToRoad,
                region.YMax);
            
            // The page rect, passed through ExpandMin by road plus pavement width on both axes, is
            // the bounding area the house region is split against.
            WorldRect extendedRegion = page.WorldRect.ExpandMin(_levelGeneratorContext.RoadSize + _levelGeneratorContext.RoadPavementSize,
                _levelGeneratorContext.RoadSize + _levelGeneratorContext.RoadPavementSize
                );
            
            WorldRect[] regions =  LevelGenUtil.SplitToRegionsWithRoad(page,
                houseRegion,
                extendedRegion,
                _levelGeneratorContext.HouseBlockMinSize,
                _levelGeneratorContext.HouseBlockMinSize,
                _levelGeneratorContext.HouseBlockSpacing,
                SurfaceTypes.Concrete,
                0.5f);
          
            Random random = new Random(_levelGeneratorContext.IntSeed + page.Origin.GetHashCode());

            foreach (WorldRect houseRect in regions)
            {
                // Garden squares are only possible when the world has units inside the whole block
                // region. Because of the &&, a random number is drawn only in village mode, so
                // village mode changes the sequence for later blocks.
                bool villageMode = _world.HasUnitsInsideShape(region);
                if (villageMode && random.NextDouble() < _levelGeneratorContext.GardenSqureFrequency)
                {
                    nextGenerator.Invoke(levelData, page, _gardenSquareGenerator, houseRect);
                }
                else
                {
                    nextGenerator.Invoke(levelData, page, _houseGenerator, houseRect);
                }
            }

            return true;
        }

        public void DecorateRegion(LevelData levelData, PageData page, WorldRect region)
        {
            // A fresh Random with the same seed as GenerateRegion, so decoration does not depend
            // on how many draws generation used.
            Random random = new Random(_levelGeneratorContext.IntSeed + page.Origin.GetHashCode());
            _structureGenerator.AddStructuresToPage(
                levelData, 
                page, 
                region, 
                random, 
                _levelGeneratorContext.OutdoorStructureProbabilty, "house block",
                new HouseBlockPlacementRules(),
                (position, cell) => !cell.Floor.IsHouseFloor()
            );

            // This order matters: ValidForGrassPavement rejects cells that already hold a
            // structure, so the structures placed above and the bus stops keep grassy pavement off
            // their cells.
            ProcessLargeSpots(levelData, page, region, random);
            AddPavementGrass(levelData, page, region, random);
            
            

        }

        private void AddPavementGrass(LevelData levelData, PageData page, WorldRect region, Random random)
        {
            const float cellSize = 1;
            SurfaceData surface = SurfaceTypes.Pavement;
            surface.Decor = DecorationType.Grassy;
            WorldPosition startPoint = region.Min.ClampToTileCenter(cellSize);
            WorldPosition endPoint = new WorldPosition(region.XMax - 1, region.YMin).ClampToTileCenter(cellSize);
            // Both strips start at the snapped region.Min. The bottom strip begins with
            // BottomLeftIn, and the left strip begins with BottomLeft.
            DecorateSegments(page, startPoint, endPoint, cellSize, surface, EdgeType.BottomLeftIn, EdgeType.Bottom, EdgeType.BottomRight);
            
            endPoint = new WorldPosition(region.XMin, region.YMax - 1).ClampToTileCenter(cellSize);
            DecorateSegments(page, startPoint, endPoint, cellSize, surface, EdgeType.BottomLeft, EdgeType.Left, EdgeType.TopLeft);
            
        }

        private void DecorateSegments(PageData page, WorldPosition startPoint, WorldPosition endPoint, float cellSize, SurfaceData surface, 
            EdgeType start, EdgeType mid, EdgeType end)
        {
            // Splits the line into runs of points that pass ValidForGrassPavement. Each run is
            // then written cell by cell.
            foreach (var range in startPoint.SplitLineToSegments(endPoint, cellSize, position => ValidForGrassPavement(page, position), 1f, 2f))
            {
                WorldPosition rangeStartPoint = range.Item1;
                WorldPosition rangeEndPoint = range.Item2;
                foreach (WorldPosition position in rangeStartPoint.EnumerateLinePoints(rangeEndPoint, cellSize))
                {
                    surface.EdgeType = mid;
                    // Each point is reset to the middle type before the checks. A run of one point
                    // equals its start, so it gets the start type, not the end type.
                    if (position == rangeStartPoint)
                    {
                        surface.EdgeType = start;
                    } else if (position == rangeEndPoint)
                    {
                        surface.EdgeType = end;
                    }
                    page.SetCellFloorSafe(position, surface);
                }
            }
        }
        
        private bool ValidForGrassPavement(PageData page, WorldPosition point)
        {
            // A point qualifies only if it is pavement with a Bottom, Left or BottomRight edge,
            // has walls in the cell above or to the right, has no outside door in those walls
            // facing it (south from above, west from the right), and has no structure in its 1 by
            // 1 cell.
            CellData cell = page.GetCellAbsolute(point);
            if (cell == null || ! cell.Floor.IsPavement())
            {
                return false;
            }

            // Corner edges such as BottomLeft and TopLeft are rejected, so the strips never cover
            // the paved corner cells.
            if (cell.Floor.EdgeType != EdgeType.Bottom && cell.Floor.EdgeType != EdgeType.Left
                                               && cell.Floor.EdgeType != EdgeType.BottomRight)
            {
                return false;
            }
                
            bool wallFound = false;
            IntVector2 pageCoords = page.WorldToPage(point);
            // Page coordinates are used so the cells above (Y + 1) and to the right (X + 1) can be
            // read with bounds-safe lookups.
            cell = page.GetCellSafe(pageCoords.X, pageCoords.Y + 1);
            if (cell != null && cell.Walls != null && cell.Walls.Count > 0)
            {
                wallFound = true;
                if (cell.Walls.Exists(wall => wall.IsDoor && wall.IsOutside && wall.Direction == Direction.South))
                {
                    return false;
                }
            }
                
            cell = page.GetCellSafe(pageCoords.X + 1, pageCoords.Y);
            if (cell != null && cell.Walls != null && cell.Walls.Count > 0)
            {
                wallFound = true;
                if (cell.Walls.Exists(wall => wall.IsDoor && wall.IsOutside && wall.Direction == Direction.West))
                {
                    return false;
                }
            }
                
            // A pavement cell with no wall on either neighbour gets no grass.
            if (!wallFound)
            {
                return false;
            }
                
            WorldRect rect = WorldRect.GetCellRect(point, 1f);
            if (StructureUtil.IsStructureInRect(rect, page, null))
            {
                return false;
            }
                
            return true;
        }
        
        private void ProcessLargeSpots(LevelData levelData, PageData page, WorldRect region, Random random)
        {
            List<WorldPosition> spots = new List<WorldPosition>();
            // Collects edge points whose floor is ground; points outside the page or on other
            // floors are skipped.
            foreach (WorldPosition position in region.EnumeratePointsAtEdge(0.25f, 0.5f))
            {
                CellData cell = page.GetCellAbsolute(position);
                if (cell == null || ! cell.Floor.IsGround())
                {
                    continue;
                }
                spots.Add(position);
            }

            _structureGenerator.AddStructuresAtSpots(levelData, page, spots, "bus stop", random, _levelGeneratorContext.OutdoorStructureProbabilty, new HouseBlockPlacementRules());
        }
    }
}
