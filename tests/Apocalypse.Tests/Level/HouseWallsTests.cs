/*
 * Builds the predefined shop house from the shipped configs and prefabs in a small DiContainer and
 * checks its walls after the wall utilities have joined them. Build binds the structure, geometry
 * and prefab data, with the repository and builder as singles. BuildShop asks for the house at a
 * fixed position, then runs the connection, subtype and endian passes in order. Another test adds
 * a structure config with no view and checks that the repository drops it with a warning while
 * real structures remain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.LevelGen;
using Apocalypse.Services.LevelInit;
using Apocalypse.Settings.Prefabs;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Level
{
    /// <summary>
    /// Houses from the structure configs of data/configs.json and the Resources view configs,
    /// bound as the installers bind them, their walls joined as HouseBuilder joins them, and the
    /// walls as obstacles of the 2D nav provider.
    /// </summary>
    [Collection("Level")]
    public class HouseWallsTests
    {
        /// <summary>
        /// Parsed once from the data folder beside the test binaries; Config deserializes a new
        /// object on each call, so a test may change its copy.
        /// </summary>
        private static readonly JObject Configs =
            JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "configs.json")));

        private static T Config<T>()
        {
            return Configs[typeof(T).FullName].ToObject<T>();
        }

        private static DiContainer Build(StructureConfigRegistry registry = null)
        {
            var container = new DiContainer();
            // An edited registry, when given, replaces the one from the configs.
            container.Bind<StructureConfigRegistry>().FromInstance(registry ?? Config<StructureConfigRegistry>());
            container.Bind<LevelGeometrySettings>().FromInstance(Config<LevelGeometrySettings>());
            container.Bind<StructurePrefabs>().FromInstance(Resources.Load<StructurePrefabs>("Prefabs/StructurePrefabs"));
            InjectionUtils.ToSingleWithAllInterfaces<StructureRepository>(container);
            InjectionUtils.ToSingleWithAllInterfaces<PredefinedHousesBuilder>(container);
            return container;
        }

        private static House BuildShop()
        {
            var container = Build();
            var house = container.Resolve<PredefinedHousesBuilder>().GenerateHouse(new IntVector2(12, 10), container.Resolve<StructureRepository>());
            // Outer walls are joined and given subtypes first; inner walls are then joined and get
            // their endians from the outer walls, so the outer passes must come first.
            WallGeneratorUtil.ProcessWallConnections(house.Walls);
            WallGeneratorUtil.ProcessWallSubTypes(house.Walls);
            WallGeneratorUtil.ProcessWallConnections(house.InnerWalls);
            WallGeneratorUtil.ProcessWallEndians(house.InnerWalls, house.Walls);
            return house;
        }

        [Fact]
        public void PredefinedShopIsClosedWithItsDoorsWindowsAndStoreRoom()
        {
            var house = BuildShop();

            // 10x8 minus the 2x2 back corner: 2 * (10 + 8) outer wall segments, each joined at both ends.
            Assert.Equal(36, house.Walls.Length);
            Assert.All(house.Walls, wall =>
            {
                Assert.NotEqual(ConnectionType.None, wall.LeftConnectionType);
                Assert.NotEqual(ConnectionType.None, wall.RightConnectionType);
                Assert.NotNull(wall.GetWallConnectionLeft());
                Assert.NotNull(wall.GetWallConnectionRight());
            });
            // Three door segments in all: the two south ones form the front door checked below.
            Assert.Equal(3, house.Walls.Count(wall => wall.Type == WallType.Door));
            Assert.Equal(8, house.Walls.Count(wall => wall.Type == WallType.Window));
            // The double front door is one run, the cut corner one concave joint.
            var frontDoor = house.Walls.Where(wall => wall.Type == WallType.Door && wall.Direction == Direction.South)
                .OrderBy(wall => wall.Position.ToIntVector2().X).Select(wall => wall.SubType);
            // Ordered by x, the left front-door segment carries End and the right one Start.
            Assert.Equal(new[] { WallSubtype.End, WallSubtype.Start }, frontDoor);
            Assert.Single(house.Walls, wall => wall.RightConnectionType == ConnectionType.JointLarge);
            // The store room wall meets the outer walls at both of its ends.
            Assert.Equal(7, house.InnerWalls.Length);
            Assert.Equal(2, house.InnerWalls.Count(wall => wall.LeftConnectionType == ConnectionType.Endian1 || wall.RightConnectionType == ConnectionType.Endian1));
        }

        [Fact]
        public void StructureWithNoViewIsDropped()
        {
            var registry = Config<StructureConfigRegistry>();
            registry.Data.Add(new StructureConfig { Id = "Ghost Kiosk", Hp = 10, Weight = 1 });
            var warnings = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Warning) warnings.Add(message); };
            Application.logMessageReceived += onLog;
            try
            {
                var repository = Build(registry).Resolve<StructureRepository>();

                // The structure with no view is missing from both lookups, and a warning names it.
                Assert.Null(repository.GetById("Ghost Kiosk"));
                Assert.Null(repository.GetCategory("Ghost Kiosk"));
                Assert.Contains(warnings, message => message.Contains("Ghost Kiosk"));
                // Configured structures with a view, and the door wall, are still found.
                Assert.NotNull(repository.GetById("Bench"));
                Assert.Equal(WallType.Door, repository.GetWallByType(WallType.Door).Type);
            }
            finally
            {
                // Removed in finally, so later logging never writes into this test's list.
                Application.logMessageReceived -= onLog;
            }
        }
    }
}
