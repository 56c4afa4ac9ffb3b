/*
 * Lays a road cross with pavement on both sides along the low X and low Y edges of each page, then
 * hands the rest of the page to either a landscape or a custom-chunk generator. Later it decorates
 * that remaining area with crossings, lamps and roadside structures. GenerateRegion stores the
 * remaining rectangle in _internalRegion, and DecorateRegion reads it back, so decoration depends
 * on GenerateRegion having run for the same page just before. All structure placement is checked
 * by one shared RoadPlacementRules instance.
 */
namespace Apocalypse.Services.LevelGen.Generators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Apocalypse.Data.Spatial;
    using Apocalypse.Model;
    using Apocalypse.Services.LevelGen.CustomChunks;
    using Apocalypse.Services.LevelGen.PlacementRules;
    using Apocalypse.Services.LevelInit;
    using Apocalypse.Setup.Settings;
    using Apocalypse.View.Utils;
    using Zenject;

    public class RoadGenerator : IGenerator
    {
        public static readonly Direction[] StructureDirections =
            {
                Direction.South,
                Direction.West,
                Direction.North,
                Direction.East
            };

        private readonly CustomChunkGenerator _customChunkGenerator;

        private readonly DebugSettings _debugSettings;

        private readonly LandscapeGenerator _landscapeGenerator;

        private readonly LevelGeneratorContext _levelGeneratorContext;

        private readonly StructureGenerator _structureGenerator;

        private readonly StructureRepository _structures;
        private readonly RoadPlacementRules _roadPlacementRules;
        /// <summary>
        /// Written by GenerateRegion and read by DecorateRegion; it holds only the most recent
        /// page's inner rectangle, so the two calls must be paired per page.
        /// </summary>
        private WorldRect _internalRegion;

        [Inject]
        public RoadGenerator(LandscapeGenerator landscapeGenerator, LevelGeneratorContext levelGeneratorContext,
            StructureGenerator structureGenerator, StructureRepository structures,
            CustomChunkGenerator customChunkGenerator, [InjectOptional] DebugSettings debugSettings)
        {
            _landscapeGenerator = landscapeGenerator;
            _levelGeneratorContext = levelGeneratorContext;
            _structureGenerator = structureGenerator;
            _customChunkGenerator = customChunkGenerator;
            _debugSettings = debugSettings;
            _structures = structures;

            // Built here rather than injected; lamps, near-road structures and GenerateStructureAt
            // all use this same instance.
            _roadPlacementRules = new RoadPlacementRules();
        }

        /// <summary>
        /// Returns false without touching the page when the road size is not positive. Otherwise it
        /// paints the roads, calls nextGenerator exactly once with the inner region, and returns
        /// true.
        /// </summary>
        public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region,
            Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator)
        {
            int roadSize = _levelGeneratorContext.RoadSize;
            int roadPavemenSize = _levelGeneratorContext.RoadPavementSize;
            if (roadSize <= 0)
            {
                return false;
            }

            // Pavement strips flank the road on both axes. With pavement 2 and road 4, columns 0-1
            // and 6-7 are pavement, and columns 2-5 are later painted as asphalt; rows follow the
            // same layout.
            page.SetCellFloorRect(0, 0, roadPavemenSize, page.Height, SurfaceTypes.Pavement);
            page.SetCellFloorRect(roadPavemenSize + roadSize, 0, roadPavemenSize, page.Height, SurfaceTypes.Pavement);
            page.SetCellFloorRect(0, 0, page.Width, roadPavemenSize, SurfaceTypes.Pavement);
            page.SetCellFloorRect(0, roadPavemenSize + roadSize, page.Width, roadPavemenSize, SurfaceTypes.Pavement);
            // Asphalt is painted after pavement so the road strips overwrite the pavement rows and
            // columns they cross. The Cross pass comes last so the intersection square ends up
            // Cross rather than Horizontal.
            var asphalt = SurfaceTypes.Asphalt;
            asphalt.EdgeType = EdgeType.Vertical;
            page.SetCellFloorRect(roadPavemenSize, 0, roadSize, page.Height, asphalt);
            asphalt.EdgeType = EdgeType.Horizontal;
            page.SetCellFloorRect(0, roadPavemenSize, page.Width, roadSize, asphalt);
            asphalt.EdgeType = EdgeType.Cross;
            page.SetCellFloorRect(roadPavemenSize, roadPavemenSize, roadSize, roadSize, asphalt);


            // The inner region starts past both pavement strips and the road on each axis and
            // keeps the original maxima. With XMin 0, pavement 2 and road 4, the new XMin is 8.
            _internalRegion = new WorldRect(region.XMin + roadPavemenSize * 2 + roadSize, region.XMax,
                region.YMin + roadPavemenSize * 2 + roadSize, region.YMax);

            // Minimal debug mode skips the random choice and always continues with landscape
            // generation.
            if (_debugSettings != null && _debugSettings.UseMinimalLevelGen())
            {
                nextGenerator(levelData, page, _landscapeGenerator, _internalRegion);
                return true;
            }

            // Seeded with the page's own hash, whereas DecorateRegion seeds from page.Origin's
            // hash, so the two methods draw from different sequences.
            var random = new Random(_levelGeneratorContext.IntSeed + page.GetHashCode());
            // A draw below the frequency picks a custom chunk; a frequency of 0.2 gives roughly
            // one page in five. The debug flag forces custom chunks for every page.
            if ((random.NextDouble() < _levelGeneratorContext.CustomChunkFrequency) ||
                (_debugSettings != null && _debugSettings.UseCustomChunks()))
            {
                nextGenerator(levelData, page, _customChunkGenerator, _internalRegion);
            }
            else
            {
                nextGenerator(levelData, page, _landscapeGenerator, _internalRegion);
            }

            return true;
        }

        /// <summary>
        /// Works on the stored _internalRegion; the region argument is not read.
        /// </summary>
        public void DecorateRegion(LevelData levelData, PageData page, WorldRect region)
        {
            if (_debugSettings != null && _debugSettings.UseMinimalLevelGen())
            {
                return;
            }

            var random = new Random(_levelGeneratorContext.IntSeed + page.Origin.GetHashCode());

            GenerateTraffic(levelData, page, _internalRegion, random);
            GenerateLamps(levelData, page, _internalRegion, random);
            // Near-road spots use a rectangle derived from the inner region with an amount of -1,
            // while lamps and traffic use the inner region itself.
            WorldRect outerRegion = _internalRegion.ExpandFromCenter(-1f);
            GenerateNearRoad(levelData, page, outerRegion, random);
        }

        private void GenerateTraffic(LevelData levelData, PageData page, WorldRect region, Random random)
        {
            // Crossings go at three corners: XMin/YMin facing South, XMin/YMax facing West, and
            // XMax/YMin facing East. The XMax/YMax corner gets none.
            region = region.ExpandFromCenter(-.3f, -.3f);

            var points = new[] { region.Min, new WorldPosition(region.XMin, region.YMax), new WorldPosition(region.XMax, region.YMin) };
            var directions = new[] { Direction.South, Direction.West, Direction.East };
            for (int i = 0; i < points.Length; i++)
            {
                WorldPosition point = points[i];
                Direction direction = directions[i];
                GenerateStructureAt(levelData, point, direction, "crossing", page, random, false, IsNotFloor);
            }
        }

        private void GenerateLamps(LevelData levelData, PageData page, WorldRect region, Random random)
        {
            // The spots are materialised into an array here, while GenerateNearRoad passes the
            // lazy sequence straight through.
            var spots = region.EnumeratePointsAtEdge(0.15f, 3f).ToArray();
            _structureGenerator.AddStructuresAtSpots(levelData, page, spots, "lamps", random,
                _levelGeneratorContext.OutdoorStructureProbabilty, _roadPlacementRules);
        }

        private void GenerateNearRoad(LevelData levelData, PageData page, WorldRect region, Random random)
        {
            IEnumerable<WorldPosition> spots = region.EnumeratePointsAtEdge(0f, 0.5f);

            _structureGenerator.AddStructuresAtSpots(levelData, page, spots, "near road", random,
                _levelGeneratorContext.OutdoorStructureProbabilty, _roadPlacementRules);
        }

        private void GenerateGeneric(LevelData levelData, PageData page, WorldRect region, Random random)
        {
            IEnumerable<WorldPosition> spots = region.EnumeratePoints(point =>
            {
                CellData cell = page.GetCellAbsolute(point);
                return IsNotFloorAndAsphalt(cell);
            }, 0.5f);

            _structureGenerator.AddStructuresAtSpots(levelData, page, spots, "general", random,
                _levelGeneratorContext.OutdoorStructureProbabilty, _roadPlacementRules);
        }

        /// <summary>
        /// Returns null when the cell is missing, the predicate rejects it, the probability draw
        /// fails, or the category has no structure. Otherwise it tries the ruleset's directions in
        /// order, adds the first placement that passes to the page, and returns it.
        /// </summary>
        private StructureData GenerateStructureAt(LevelData levelData, WorldPosition point, Direction direction, string category, PageData page, Random random,
            bool rotateToFit, Func<CellData, bool> validateCellPredicate)
        {
            CellData cellData = page.GetCellAbsolute(point);
            // The probability draw happens only after the cell checks pass. A probability of 0.3
            // places a structure at about 30% of the valid points.
            if (cellData == null || (validateCellPredicate != null && !validateCellPredicate(cellData)) || random.NextDouble() > _levelGeneratorContext.OutdoorStructureProbabilty)
            {
                return null;
            }

            var structureData = _structures.GetRandomByCategory(category, random);
            if (structureData == null)
            {
                return null;
            }

            structureData.Origin = point;
            structureData.Orientation = direction;
            var ruleset = _roadPlacementRules.GetPlacementRule(structureData.RulesetId);
            foreach (var alternativeDirection in ruleset.PossibleDirections(structureData, random))
            {
                // Origin and Orientation are reset on every try, so each attempt starts from the
                // requested point whatever PreCheckAdjustements did on the previous one.
                structureData.Origin = point;
                structureData.Orientation = alternativeDirection;
                ruleset.PreCheckAdjustements(structureData);
                if (!ruleset.CanPlace(structureData, structureData.Origin, page, levelData))
                {
                    continue;
                }

                page.AddStructure(structureData);
                return structureData;
            }

            return null;
        }

        /// <summary>
        /// True only for an existing cell whose floor is not house floor; a null cell gives false.
        /// </summary>
        private bool IsNotFloor(CellData cell)
        {
            return cell != null &&
                   cell.Floor.IsHouseFloor() == false;
        }

        /// <summary>
        /// Same as IsNotFloor, but it also rejects asphalt, so spots never land on the road itself.
        /// </summary>
        private bool IsNotFloorAndAsphalt(CellData cell)
        {
            return cell != null &&
                   cell.Floor.IsHouseFloor() == false &&
                   cell.Floor.IsAsphalt() == false;
        }

        private bool IsNotFloorAndAsphalt(WorldPosition point, CellData cell)
        {
            return cell != null &&
                   cell.Floor.IsHouseFloor() == false &&
                   cell.Floor.IsAsphalt() == false;
        }
    }
}
