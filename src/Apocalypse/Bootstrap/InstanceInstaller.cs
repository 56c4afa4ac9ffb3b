/*
 * Loads a map asset from Resources at "Maps/" plus the id held in the generator settings' Seed,
 * then rewrites already-bound settings objects from that map and swaps page and region generation
 * to bitmap-based generators. Every settings object is resolved from the container, so an earlier
 * installer must have bound it, and the changes land on whatever instance the container returns.
 * The Rebind calls replace any existing bindings for those interfaces.
 */
using System.IO;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.LevelGen;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelGen.Instance;
using UnityEngine;
using Zenject;

namespace Apocalypse.Bootstrap
{
    public class InstanceInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            LevelGeneratorSettings generatorSettings = Container.Resolve<LevelGeneratorSettings>();

            // Here Seed is read as a map id, not as a random seed.
            string mapId = generatorSettings.Seed;

            InstanceMapConfig instance = Resources.Load<InstanceMapConfig>("Maps/" + mapId);

            if (instance == null)
            {
                // A missing asset aborts installation, so none of the settings below are touched.
                throw new FileNotFoundException($"Map with id '{mapId}' not found!");
            }

            GameSettings gameSettings = Container.Resolve<GameSettings>();
            // The view takes the map texture's pixel size, so a 256×128 texture gives ViewWidth
            // 256 and ViewHeight 128.
            gameSettings.ViewWidth = instance.MapSettings.MapTexture.width;
            gameSettings.ViewHeight = instance.MapSettings.MapTexture.height;
            gameSettings.ActiveAreaExpandMax = new Float2(0, 0);
            gameSettings.ActiveAreaExpandMin = new Float2(0, 0);

            LevelGeneratorSettings levelGen = Container.Resolve<LevelGeneratorSettings>();
            // Pages are square, with both sides equal to PageSize.
            levelGen.PageWidth = instance.MapSettings.PageSize;
            levelGen.PageHeight = instance.MapSettings.PageSize;

            EnemyRobotSpawnSettings enemiesSettings = Container.Resolve<EnemyRobotSpawnSettings>();
            enemiesSettings.DistanceFromPlayerArea = new Int2(-10, -10);

            Container.Bind<BitmapGeneratorSettings>().FromInstance(instance.MapSettings);
            
            Container.Rebind<IPageGenerator>().To<InstancePageGenerator>().AsSingle();
            // BitmapGenerator is the IGenerator only when injected into RegionGenerator.
            Container.Rebind<IGenerator>().To<BitmapGenerator>().AsSingle().WhenInjectedInto<RegionGenerator>();
        }
    }
}
