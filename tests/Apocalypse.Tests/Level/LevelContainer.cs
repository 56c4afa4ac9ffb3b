/*
 * Builds a DiContainer holding the level generator and what it needs, for a given seed, from the
 * shipped configs and Resources assets. It also renders generated levels as text so they can be
 * compared. Build sets the core-mode flag and binds the data instances, then binds the services
 * and generators as singles. Only after every binding exists does it initialize the generator
 * context. Describe writes each page's rect, a floor digit per cell, its walls sorted by text and
 * its structures in page order, so two levels with the same content give the same string.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Apocalypse.Bootstrap;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.LevelGen;
using Apocalypse.Services.LevelGen.CustomChunks;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelInit;
using Apocalypse.Settings.Prefabs;
using Apocalypse.Setup.Registry;
using Apocalypse.Signals;
using Apocalypse.View.Entity;
using Newtonsoft.Json.Linq;
using Services.LevelInit;
using UnityEngine;
using Zenject;
using Logger = Apocalypse.Utils.Logger;

namespace Apocalypse.Tests.Level
{
    /// <summary>
    /// The level generation part of the game's container, bound as GameInstaller and the global
    /// installers bind it, with the server configs of data/configs.json and the Resources data.
    /// </summary>
    internal static class LevelContainer
    {
        /// <summary>
        /// Parsed once; Config returns a new object on each call, so an edit such as the seed on
        /// one copy never reaches another.
        /// </summary>
        private static readonly JObject Configs =
            JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "configs.json")));

        public static T Config<T>()
        {
            return Configs[typeof(T).FullName].ToObject<T>();
        }

        public static DiContainer Build(string seed)
        {
            // Offline ("core") mode: the seed comes from the generator settings, the map size from
            // the game settings.
            DebugData.IsDebugCoreMode = true;
            var generatorSettings = Config<LevelGeneratorSettings>();
            // The seed is set on this copy before it is bound.
            generatorSettings.Seed = seed;

            var container = new DiContainer();
            container.Bind<LevelGeneratorSettings>().FromInstance(generatorSettings);
            container.Bind<LevelGeometrySettings>().FromInstance(Config<LevelGeometrySettings>());
            container.Bind<GameSettings>().FromInstance(Config<GameSettings>());
            container.Bind<StructureConfigRegistry>().FromInstance(Config<StructureConfigRegistry>());
            container.Bind<StructurePrefabs>().FromInstance(Resources.Load<StructurePrefabs>("Prefabs/StructurePrefabs"));
            container.Bind<TileTextureRegistry>().FromInstance(Resources.Load<TileTextureRegistry>("Registry/TileTextureRegistry"));
            InjectionUtils.ToSingleWithAllInterfaces<GameSessionData>(container);
            InjectionUtils.ToSingleWithAllInterfaces<GameViewportSizeResolver>(container);
            InjectionUtils.ToSingleWithAllInterfaces<TileTextureRepository>(container);
            InjectionUtils.ToSingleWithAllInterfaces<CustomChunkRegistry>(container);
            InjectionUtils.ToSingleWithAllInterfaces<StructureRepository>(container);
            InjectionUtils.ToSingleWithAllInterfaces<HouseBuilder>(container);
            InjectionUtils.ToSingleWithAllInterfaces<PredefinedHousesBuilder>(container);
            InjectionUtils.ToSingleWithAllInterfaces<LevelGeneratorContext>(container);
            InjectionUtils.ToSingleWithAllInterfaces<RandomPageGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<RegionGenerator>(container);
            // The world model the house block generator asks about units.
            container.Bind<NetworkSettings>().FromInstance(Config<NetworkSettings>());
            InjectionUtils.ToSingleWithAllInterfaces<GameTime>(container);
            container.BindSignal<NotifyOnDisposeSignal>();
            container.BindTrigger<NotifyOnDisposeSignal.Trigger>();
            InjectionUtils.ToSingleWithAllInterfaces<PlayerUnitManager>(container);
            InjectionUtils.ToSingleWithAllInterfaces<Apocalypse.Model.Spatial.Level>(container);
            InjectionUtils.ToSingleWithAllInterfaces<World>(container);
            container.BindFactory<PageData, Page, Page.Factory>();
            InjectionUtils.ToSingleWithAllInterfaces<Logger>(container);
            // GameInstaller.InstallGenerators
            InjectionUtils.ToSingleWithAllInterfaces<MainGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<RoadGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<LandscapeGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<HouseBlockGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<HouseGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<GardenSquareGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<CustomChunkGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<GrassGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<StructureGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<SinglePageGenerator>(container);
            InjectionUtils.ToSingleWithAllInterfaces<SpawnPointResolver>(container);
            // Only RegionGenerator receives MainGenerator as its IGenerator.
            container.Bind<IGenerator>().To<MainGenerator>().AsSingle().WhenInjectedInto<RegionGenerator>();

            // Initialize runs after all bindings, since resolving the context builds its
            // dependencies from them.
            container.Resolve<LevelGeneratorContext>().Initialize();
            return container;
        }

        /// <summary>
        /// Floors, walls and structures of every page, as text.
        /// </summary>
        public static string Describe(LevelData level)
        {
            var text = new StringBuilder();
            foreach (var page in level.Pages)
            {
                text.AppendLine(page.WorldRect.ToString());
                // Columns are outer and rows inner: a 2x2 page writes cells (0,0), (0,1), (1,0),
                // (1,1), with "." for an empty cell and the floor type's number otherwise.
                for (var x = 0; x < page.Width; x++)
                {
                    for (var y = 0; y < page.Height; y++)
                    {
                        var cell = page.GetCell(x, y);
                        text.Append(cell == null ? "." : ((int)cell.Floor.Type).ToString());
                    }
                }

                // The cell line ends before the walls are listed.
                text.AppendLine();
                // Walls are sorted by their text so the output does not depend on collection
                // order; structures keep page order.
                foreach (var wall in page.Walls.OrderBy(w => w.ToString()))
                {
                    text.AppendLine(wall.ToString());
                }

                foreach (var structure in page.Structures)
                {
                    text.AppendLine(structure.Uid + " " + structure.Origin + " " + structure.Orientation);
                }
            }

            return text.ToString();
        }
    }
}
