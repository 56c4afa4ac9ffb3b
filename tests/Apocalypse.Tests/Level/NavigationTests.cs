/*
 * Checks how a generated level's walls behave as obstacles of Nav2DProvider. BuildProvider
 * generates a level from a seed, picks a page that has both a door and a thick outer wall, and
 * adds one obstacle per wall, outlined by StructureUtil.BuildWallOutline. Centre gives points just
 * inside or just outside a wall's tile; the tests use them as ray ends to check that walls block
 * movement and sight while doors let units pass. Other checks make nearest-position queries move
 * points off walls and back into the area. The last test does the same for a custom chunk map,
 * adding cell walls and structures, and checks every spawn point against those obstacles.
 */
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Spatial;
using Apocalypse.Navigation;
using Apocalypse.Services;
using Apocalypse.Services.LevelGen;
using Apocalypse.Services.LevelGen.Generators;
using Xunit;

namespace Apocalypse.Tests.Level
{
    /// <summary>
    /// The walls of a generated level as obstacles of the 2D nav provider, each outlined and
    /// wrapped in ObstacleData as the level's Wall does.
    /// </summary>
    [Collection("Level")]
    public class NavigationTests
    {
        /// <summary>
        /// The flags a moving unit is tested against: both plain and wall move blockers.
        /// </summary>
        private static readonly NavPointFlags UnitMoves = NavPointFlags.MoveBlocker | NavPointFlags.WallMoveBlocker;

        private static (Nav2DProvider, PageData) BuildProvider(string seed)
        {
            var container = LevelContainer.Build(seed);
            var level = container.Resolve<RandomPageGenerator>().GeneratePagesForArea(container.Resolve<LevelGeneratorContext>().WorldRect);
            // First throws when no page has both a door and a thick outer wall, so the seed must
            // yield such a page.
            var page = level.Pages.First(p => p.Walls.Any(w => w.Type == WallType.Door) && p.Walls.Any(w => w.Type == WallType.ThickOuter));
            var provider = new Nav2DProvider();
            // The area is the page rect grown by 40 in both axes, so queries that step past the
            // page edge still fall inside it.
            provider.SetNavigationArea(page.WorldRect.ExpandFromCenter(40f, 40f));
            var index = 0;
            foreach (var wall in page.Walls)
            {
                var outline = StructureUtil.BuildWallOutline(wall.GetStartPosition(), wall.GetEndPosition(), wall.Thickness, wall.IsOutside);
                var destroyable = new DestroyableObject(wall.Hp, wall.Durability, WorldRect.BoundingPoints(outline), null, null);
                // The running index keeps obstacle names distinct; the last argument is a function
                // that always returns 0.
                provider.AddObstacle(new ObstacleData("wall " + index++, wall.Flags, wall.VisionFlags, outline, outline, null, destroyable, d => 0f));
            }

            return (provider, page);
        }

        private static WorldPosition Centre(WallData wall, bool outside)
        {
            // Adding 0.5 to both coordinates moves from the tile's corner to its centre: a wall at
            // tile (3, 4) gives (3.5, 4.5).
            var tile = wall.Position.ToWorldPosition() + new WorldPosition(0.5f, 0.5f);
            // The outside point is one direction step further; for a direction of (0, 1) the wall
            // above gives (3.5, 5.5), the centre of the neighbouring tile.
            return outside ? tile + WorldPosition.FromIntVector2(wall.Direction.ToIntVector2()) : tile;
        }

        [Fact]
        public void WallsBlockUnitsAndSightButDoorsLetUnitsThrough()
        {
            var (provider, page) = BuildProvider("7");
            var wall = page.Walls.First(w => w.Type == WallType.ThickOuter);
            var door = page.Walls.First(w => w.Type == WallType.Door);

            // The segment between the two centres crosses the wall, so it must be blocked for both
            // the movement flags and the view flag.
            Assert.False(provider.IsLineOfSight(Centre(wall, false), Centre(wall, true), UnitMoves));
            Assert.False(provider.IsLineOfSight(Centre(wall, false), Centre(wall, true), NavPointFlags.ViewBlocker));
            // Across a door the same kind of segment must stay open for movement.
            Assert.True(provider.IsLineOfSight(Centre(door, false), Centre(door, true), UnitMoves));

            // A ray out of the house stops at the wall's inner face.
            var hit = provider.GetRaycastPoint(Centre(wall, false), Centre(wall, true), UnitMoves);
            // The inner centre lies 0.5 from the tile edge, so the hit must be no further than
            // that and no nearer than 0.5 minus the wall's thickness, with 0.01 of slack; a
            // thickness of 0.2 allows 0.29 to 0.5.
            Assert.InRange(WorldPosition.Distance(Centre(wall, false), hit), 0.5f - wall.Thickness - 0.01f, 0.5f);
        }

        [Fact]
        public void NearestFreePositionLeavesTheWall()
        {
            var (provider, page) = BuildProvider("7");
            var wall = page.Walls.First(w => w.Type == WallType.ThickOuter && w.SubType == WallSubtype.Middle);
            // The probe is the midpoint of the wall's run, moved back by half the wall's thickness
            // against its direction.
            var onWall = WorldPosition.Lerp(wall.GetStartPosition(), wall.GetEndPosition(), 0.5f)
                         - WorldPosition.FromIntVector2(wall.Direction.ToIntVector2()) * (wall.Thickness / 2f);

            var free = provider.GetNearestPosition(onWall, UnitMoves);

            // Three checks follow: the point is moved, the moved point is already free because
            // asking again returns it unchanged, and the move is at most half a tile.
            Assert.NotEqual(onWall, free);
            Assert.Equal(free, provider.GetNearestPosition(free, UnitMoves));
            Assert.True(WorldPosition.Distance(onWall, free) <= 0.5f);

            // A point far beyond the area's edge (a bot's attack spot past a level's border) comes back into the area:
            // the battle's path grid has no cell for a destination outside it.
            var area = page.WorldRect.ExpandFromCenter(40f, 40f);
            // The query point is 30 past the area's right edge and 1 above its bottom.
            var inside = provider.GetNearestPosition(new WorldPosition(area.XMax + 30f, area.YMin + 1f), UnitMoves);
            // The answer must lie in the area and within 1 of its right edge, the side the query
            // point was beyond.
            Assert.True(area.ContainsPoint(inside) && inside.X > area.XMax - 1f, "at " + inside);
        }

        [Fact]
        public void EverySpawnPointOfAMapIsWalkable()
        {
            // A non-numeric seed names a custom chunk (Resources/CustomChunks), as an instance map.
            var container = LevelContainer.Build("Yard");
            var context = container.Resolve<LevelGeneratorContext>();
            Assert.Equal(WorldGeneratorType.Instance, context.SeedType);
            // The custom chunk map comes from SinglePageGenerator rather than RandomPageGenerator,
            // and the nav area is the whole world rect.
            var level = container.Resolve<Apocalypse.Services.LevelGen.CustomChunks.SinglePageGenerator>().GeneratePagesForArea(context.WorldRect);
            var provider = new Nav2DProvider();
            provider.SetNavigationArea(context.WorldRect);
            var index = 0;
            var wallCount = 0;
            foreach (var page in level.Pages)
            {
                // The level model takes walls from the cells, as Page does.
                var walls = page.Cells.Cast<CellData>().Where(cell => cell?.Walls != null).SelectMany(cell => cell.Walls).ToList();
                wallCount += walls.Count;
                foreach (var wall in walls)
                {
                    var outline = StructureUtil.BuildWallOutline(wall.GetStartPosition(), wall.GetEndPosition(), wall.Thickness, wall.IsOutside);
                    provider.AddObstacle(new ObstacleData("wall " + index++, wall.Flags, wall.VisionFlags, outline, outline, null,
                        new DestroyableObject(wall.Hp, wall.Durability, WorldRect.BoundingPoints(outline), null, null), d => 0f));
                }

                foreach (var structure in page.Structures)
                {
                    // Structures are outlined from their block size, offset, orientation and
                    // origin, and share the walls' running index for their names.
                    var outline = StructureUtil.BuildStructureOutline(structure.BlockSize, structure.BlockOffset, structure.Orientation, structure.Origin);
                    provider.AddObstacle(new ObstacleData("structure " + index++, structure.Flags, structure.VisionFlags, outline, outline, null,
                        new DestroyableObject(structure.Hp, structure.Durability, WorldRect.BoundingPoints(outline), null, null), d => 0f));
                }
            }

            // These two checks keep the test from passing on a map with nothing to block.
            Assert.True(wallCount > 0);
            Assert.Contains(level.Pages, page => page.Structures.Count > 0);
            var resolver = container.Resolve<global::Services.LevelInit.SpawnPointResolver>();
            for (var alliance = 0; alliance < 2; alliance++)
            {
                // Three positions are asked for each of alliances 0 and 1; the second argument is
                // true only for alliance 0.
                var spawns = resolver.GetSpawnPositionsForSquad(3, alliance == 0, System.Guid.Empty, alliance, 0);
                Assert.Equal(3, spawns.Length);
                Assert.All(spawns, spawn =>
                {
                    Assert.True(context.WorldRect.ContainsPoint(spawn));
                    // A spawn counts as walkable when the nearest free position to it, with
                    // placement blockers added to the unit flags, is the spawn itself.
                    Assert.Equal(spawn, provider.GetNearestPosition(spawn, UnitMoves | NavPointFlags.PlacementBlocker));
                });
            }
        }
    }
}
