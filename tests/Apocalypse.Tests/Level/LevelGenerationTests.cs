/*
 * Checks the seeded level generator. LevelContainer builds a container from a seed string, and
 * that container supplies a LevelGeneratorContext and a RandomPageGenerator; Generate runs the
 * generator over the context's world rect. Levels are compared through LevelContainer.Describe, so
 * two equal descriptions count as the same level. The tests check that a seed repeats its level,
 * that an unknown chunk name falls back to the viewport rect, and that houses come out closed and
 * with doors. They also check that WorldManager, with the level model's bindings added, builds a
 * world whose level data matches a plain generation from the same seed.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.LevelGen;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Metrics;
using Apocalypse.Settings.Prefabs;
using Apocalypse.Setup.Settings;
using Apocalypse.View.Utils;
using UnityEngine;
using Xunit;

namespace Apocalypse.Tests.Level
{
    // DebugData is static game state, so these tests run one at a time.
    [Collection("Level")]
    public class LevelGenerationTests
    {
        /// <summary>
        /// Each call builds a fresh container, so two calls with one seed share no generator state,
        /// and any match between them comes from the seed alone.
        /// </summary>
        private static LevelData Generate(string seed)
        {
            var container = LevelContainer.Build(seed);
            var context = container.Resolve<LevelGeneratorContext>();
            return container.Resolve<RandomPageGenerator>().GeneratePagesForArea(context.WorldRect);
        }

        [Fact]
        public void SameSeedGivesSameLevelAndAnotherSeedAnotherOne()
        {
            var first = Generate("7");
            var again = Generate("7");
            var other = Generate("8");

            Assert.NotEmpty(first.Pages);
            // At least one page must hold walls and a house; Houses can hold null entries, so
            // nulls are filtered here and in the house test.
            Assert.Contains(first.Pages, page => page.Walls.Count > 0 && page.Houses.Any(house => house != null));
            Assert.Equal(LevelContainer.Describe(first), LevelContainer.Describe(again));
            // A different seed must change the description, so a generator that ignored the seed
            // fails here.
            Assert.NotEqual(LevelContainer.Describe(first), LevelContainer.Describe(other));
        }

        [Fact]
        public void AChunkSeedTheRegistryDoesNotKnowGetsTheViewportRect()
        {
            // A seed that is not a number names a custom chunk; with no such chunk the level takes the viewport's rect.
            var container = LevelContainer.Build("NoSuchChunk");
            var context = container.Resolve<LevelGeneratorContext>();

            Assert.Equal(WorldGeneratorType.Instance, context.SeedType);
            // The expected rect comes from the viewport resolver of the same container, so the
            // test does not rest on its numbers.
            Assert.Equal(container.Resolve<GameViewportSizeResolver>().GetWorldRect(), context.WorldRect);
        }

        [Fact]
        public void GeneratedHousesAreClosedAndJoined()
        {
            var level = Generate("11");
            var houses = level.Pages.SelectMany(page => page.Houses).Where(house => house != null).ToList();
            Assert.NotEmpty(houses);
            foreach (var house in houses)
            {
                // The outer walls run round the house: each one meets a wall at both ends.
                Assert.All(house.Walls, wall =>
                {
                    Assert.NotEqual(ConnectionType.None, wall.LeftConnectionType);
                    Assert.NotEqual(ConnectionType.None, wall.RightConnectionType);
                    // Besides a connection at each end, at least two of the walls a wall connects
                    // to must be outside walls, which a ring with a gap would miss at its open
                    // ends.
                    Assert.True(wall.ConnectedWalls.Count(other => other.IsOutside) >= 2);
                });
                // Each house needs at least one door among its walls.
                Assert.Contains(house.Walls, wall => wall.IsDoor);
            }

            // Every wall inside the active area stands on a house floor cell (trimming a page to
            // the area keeps the walls beyond it).
            foreach (var page in level.Pages)
            {
                // The filter drops walls whose position has no cell on the page, so only walls
                // inside the area face the floor check.
                Assert.All(page.Walls.Where(wall => page.GetCellAbsolute(wall.Position.ToWorldPosition()) != null),
                    wall => Assert.True(page.GetCellAbsolute(wall.Position.ToWorldPosition()).Floor.IsHouseFloor()));
            }
        }

        [Fact]
        public void WorldManagerBuildsAndPopulatesTheLevel()
        {
            var container = LevelContainer.Build("7");
            // GameInstaller's level model: pages, tiles, walls, structures and powerup places.
            container.Bind<NavigationSettings>().FromInstance(new NavigationSettings());
            // An empty BuildingPrefabs instance made at run time is bound here rather than a
            // loaded asset.
            container.Bind<BuildingPrefabs>().FromInstance(ScriptableObject.CreateInstance<BuildingPrefabs>());
            container.Bind<WallMeshGenerator>().AsSingle();
            container.BindFactory<TileCoordinates, CellData, Tile, Tile.Factory>();
            container.BindFactory<WallData, Wall, Wall.Factory>();
            container.BindFactory<StructureData, Structure, Structure.Factory>();
            container.BindFactory<IPowerup, WorldPosition, PowerupPlace, PowerupPlace.Factory>();
            container.Bind<PowerupConfigRegistry>().FromInstance(LevelContainer.Config<PowerupConfigRegistry>());
            // Each ToSingleWithAllInterfaces call binds one shared instance of the type, so
            // WorldManager and the builders it needs see the same repositories.
            InjectionUtils.ToSingleWithAllInterfaces<PropertySetterFactory>(container);
            InjectionUtils.ToSingleWithAllInterfaces<PowerupRepository>(container);
            InjectionUtils.ToSingleWithAllInterfaces<PowerupGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<WorldBuilder>(container);
            InjectionUtils.ToSingleWithAllInterfaces<WorldManager>(container);
            // The reporter is a component on a new GameObject, which needs the engine running in
            // the test process.
            container.Bind<IProfileDataReporter>().FromInstance(new GameObject("Metrics").AddComponent<ProfileDataReporter>());

            // Initialize is what fills the world's level, so it must run before World.Level is
            // read.
            container.Resolve<WorldManager>().Initialize();

            var level = container.Resolve<World>().Level;
            Assert.NotEmpty(level.Pages);
            var obstacles = level.Pages.SelectMany(page => page.Obstacles).ToList();
            // Wall and door obstacles carry different blocker flags, so both kinds must appear
            // among the pages' obstacles.
            Assert.Contains(obstacles, obstacle => obstacle.Flags.Match(NavPointFlags.WallMoveBlocker));
            Assert.Contains(obstacles, obstacle => obstacle.Flags.Match(NavPointFlags.DoorMoveBlocker));
            // WorldManager's level data must describe the same as a direct generation with seed 7,
            // so building the world uses the generated data without changing it.
            Assert.Equal(LevelContainer.Describe(level.LevelData), LevelContainer.Describe(Generate("7")));
        }
    }
}
