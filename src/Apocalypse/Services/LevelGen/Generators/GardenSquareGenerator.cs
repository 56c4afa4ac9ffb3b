/*
 * Lays out a garden square. GenerateRegion snaps the region to whole tiles and floors it with
 * cross-edged grass. Regions wider or taller than 5 are also cut into grass plots separated by
 * concrete roads, and the plots are kept in _grassRegions. DecorateRegion reads those plots, so it
 * must run after GenerateRegion on the same instance. It places a "garden" at each large plot's
 * centre, "thorn" structures along plot edges away from the centre lines, and, for split regions,
 * "commercial" spots around the region centre.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.PlacementRules;
using Apocalypse.View.Utils;

namespace Apocalypse.Services.LevelGen.Generators
{
    public class GardenSquareGenerator : IGenerator
    {
        private readonly StructureGenerator _structureGenerator;
        private readonly LevelGeneratorContext _levelGeneratorContext;

        private WorldRect[] _grassRegions;

        public GardenSquareGenerator(StructureGenerator structureGenerator, LevelGeneratorContext levelGeneratorContext)
        {
            _structureGenerator = structureGenerator;
            _levelGeneratorContext = levelGeneratorContext;
        }

        public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region,
            Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator)
        {
            // The snapped region, not the caller's, is the one floored, split and stored.
            region = region.ClampToTiles(1f);
            
            SurfaceData surface = SurfaceTypes.Grass;
            surface.EdgeType = EdgeType.Cross;
            page.SetCellFloorRect(region, surface);

            // A 5 by 5 region stays one plot; a single plot also makes CreateCommercial return
            // early later.
            if (region.SizeX > 5 || region.SizeY > 5)
            {
                // The region is passed both as the area to split and as the bounding area, and the
                // concrete roads are written into the page.
                _grassRegions = LevelGenUtil.SplitToRegionsWithRoad(page, region, region, 2, 2, 1,
                    SurfaceTypes.Concrete, 0.5f);
            }
            else
            {
                _grassRegions = new [] {region};
            }

            // Grass edge types are recomputed after the concrete roads have been cut into the
            // grass floor.
            EdgedTexturesUtil.DetectEdges(page, TextureType.Grass, false);

            return true;
        }

        public void DecorateRegion(LevelData levelData, PageData page, WorldRect region)
        {
            GardenPlacementRules gardenPlacementRules = new GardenPlacementRules();
            // The seed mixes the context seed with the page origin's hash, so a page decorates the
            // same way each time. The three helpers draw from this one Random in a fixed order, so
            // reordering them changes every later placement.
            Random random = new Random(_levelGeneratorContext.IntSeed + page.Origin.GetHashCode());
            CreateGenerators(levelData, page, random, gardenPlacementRules);
            CreateThorns(levelData, page, random, gardenPlacementRules);
            CreateCommercial(levelData, page, region, random, gardenPlacementRules);
        }

        private void CreateThorns(LevelData levelData, PageData page, Random random, IPlacementRuleset placementRules)
        {
            List<WorldPosition> points = new List<WorldPosition>();

            foreach (WorldRect grassRegion in _grassRegions)
            {
                points.Clear();
                WorldRect area = grassRegion.ClampToTiles(1f);
                
                WorldPosition center = area.Center;

                // For a plot 4 wide, dx is min(1, 4/2 - 1) = 1, so edge points less than 1 from
                // the centre X are skipped. For a plot 2 wide, dx is 0 and the X test never skips.
                // A point is dropped if either test holds, so only points toward the corners
                // remain.
                float dx = Math.Min(1, area.SizeX / 2 - 1);
                float dy = Math.Min(1, area.SizeY / 2 - 1);

                foreach (WorldPosition position in area.EnumeratePointsAtEdge(0.5f, 0.25f))
                {
                    if (Math.Abs(position.X - center.X) < dx || Math.Abs(position.Y - center.Y) < dy)
                    {
                        continue;
                    }
                    
                    points.Add(position);
                }
                
                // Thorns use probability 1 here, while commercial spots use the context's outdoor
                // probability.
                _structureGenerator.AddStructuresAtSpots(levelData, page, points, "thorn", random, 1, placementRules);
            }
            
            
            
        }

        private void CreateGenerators(LevelData levelData, PageData page, Random random, IPlacementRuleset placementRules)
        {
            foreach (WorldRect grassRegion in _grassRegions)
            {
                // Plots under 3 in either size get no garden.
                if (grassRegion.SizeX < 3f || grassRegion.SizeY < 3f)
                {
                    continue;
                }
                
                WorldPosition center = grassRegion.Center;
                _structureGenerator.AddStructuresAtSpots(levelData, page, new [] {center}, "garden", random, 1, placementRules);
                SurfaceData surface = SurfaceTypes.Grass;
                surface.EdgeType = EdgeType.None;
                // A 0.5 by 0.5 square around the garden centre is reset to grass with no edge
                // type.
                page.SetCellFloorRect(new WorldRect(center.X - 0.25f, center.X + 0.25f,
                    center.Y - 0.25f, center.Y + 0.25f), surface);
            }
        }
        
        private void CreateCommercial(LevelData levelData, PageData page, WorldRect region, Random random, IPlacementRuleset placementRules)
        {
            // There are no commercial spots when the region stayed a single plot or is at most 2
            // in either size.
            if (_grassRegions.Length == 1 || region.SizeX <= 2 || region.SizeY <= 2)
            {
                return;
            }
            
            WorldPosition position = region.Center.ClampToTile(1f);
            // Offsets are a quarter of the size, capped at 1. For a 6 by 3 region, dx = min(1,
            // 1.5) = 1 and dy = 0.75, giving spots left, right, above and below the tile-snapped
            // centre.
            float dx = Math.Min(1f, region.SizeX / 4f);
            float dy = Math.Min(1f, region.SizeY / 4f);

            List<WorldPosition> spots = new List<WorldPosition>();
            spots.Add(new WorldPosition(position.X - dx, position.Y));
            spots.Add(new WorldPosition(position.X + dx, position.Y));
            spots.Add(new WorldPosition(position.X, position.Y + dy));
            spots.Add(new WorldPosition(position.X, position.Y - dy));
            _structureGenerator.AddStructuresAtSpots(levelData, page, spots, "commercial", random, _levelGeneratorContext.OutdoorStructureProbabilty, placementRules);

        }
    }
}
