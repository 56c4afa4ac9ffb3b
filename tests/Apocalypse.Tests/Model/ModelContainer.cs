/*
 * Builds a Zenject container holding the game's entity services and configs, so model tests can
 * make units and run them without scenes. Config reads a type's settings from a JSON file copied
 * next to the tests, keyed by the type's full name. Build binds settings, registries, a seeded
 * random source, signals, managers, repositories and target-choice factories. Human then uses a
 * built container to make a fitted human unit, so Build must come first, since Human resolves the
 * navigation settings and repositories from it.
 */
using System;
using System.IO;
using Apocalypse.Bootstrap;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Behavior;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.Common;
using Apocalypse.Services.Entity;
using Apocalypse.Services.LevelInit;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Newtonsoft.Json.Linq;
using Zenject;

namespace Apocalypse.Tests.Model
{
    /// <summary>
    /// The entity part of the game's container, bound as GameInstaller binds it, with the server
    /// configs of data/configs.json.
    /// </summary>
    internal static class ModelContainer
    {
        /// <summary>
        /// The file is read once, when the class is first used, and every Config call deserializes
        /// from this same tree.
        /// </summary>
        private static readonly JObject Configs =
            JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "configs.json")));

        public static T Config<T>()
        {
            // The key is the type's full name, and a missing entry leaves a null token, so
            // ToObject fails. ToObject makes a new object on each call, so changes to one result
            // do not reach another.
            return Configs[typeof(T).FullName].ToObject<T>();
        }

        public static DiContainer Build(int seed = 1)
        {
            var container = new DiContainer();
            container.Bind<GameSettings>().FromInstance(Config<GameSettings>());
            container.Bind<NetworkSettings>().FromInstance(Config<NetworkSettings>());
            container.Bind<NavigationSettings>().FromInstance(new NavigationSettings());
            container.Bind<ArmorConfigRegistry>().FromInstance(Config<ArmorConfigRegistry>());
            container.Bind<WeaponConfigRegistry>().FromInstance(Config<WeaponConfigRegistry>());
            container.Bind<RobotUnitConfigRegistry>().FromInstance(Config<RobotUnitConfigRegistry>());
            container.Bind<EnemyWaveConfigRegistry>().FromInstance(Config<EnemyWaveConfigRegistry>());
            // Seeding the random source makes everything drawn through IRandom repeat for the same
            // seed, which is 1 by default.
            var random = new RandomImplementation();
            random.ApplySeed(seed);
            container.Bind<IRandom>().FromInstance(random);
            container.BindSignal<UnitBuffUpdatedSignal>();
            container.BindTrigger<UnitBuffUpdatedSignal.Trigger>();
            container.BindSignal<NotifyOnDisposeSignal>();
            container.BindTrigger<NotifyOnDisposeSignal.Trigger>();
            // The level is bound as null, so these containers serve tests of entities without a
            // spatial level.
            container.Bind<Apocalypse.Model.Spatial.Level>().FromInstance(null);
            // Each of these types is bound as a single instance that can be reached through all
            // its interfaces.
            InjectionUtils.ToSingleWithAllInterfaces<GameTime>(container);
            InjectionUtils.ToSingleWithAllInterfaces<GameSessionData>(container);
            InjectionUtils.ToSingleWithAllInterfaces<PlayerUnitManager>(container);
            InjectionUtils.ToSingleWithAllInterfaces<World>(container);
            InjectionUtils.ToSingleWithAllInterfaces<UnitAlianceManager>(container);
            InjectionUtils.ToSingleWithAllInterfaces<UnitBehaviorManager>(container);
            InjectionUtils.ToSingleWithAllInterfaces<DronePosessionManager>(container);
            InjectionUtils.ToSingleWithAllInterfaces<EntityManager>(container);
            InjectionUtils.ToSingleWithAllInterfaces<UnitBuffStorage>(container);
            InjectionUtils.ToSingleWithAllInterfaces<ArmorRepository>(container);
            InjectionUtils.ToSingleWithAllInterfaces<WeaponRepository>(container);
            InjectionUtils.ToSingleWithAllInterfaces<RobotUnitRepository>(container);
            InjectionUtils.ToSingleWithAllInterfaces<EnemyWaveRepository>(container);
            // The damage and buff calculators are plain single bindings, reachable only by their
            // own types.
            container.Bind<DamageCalculator>().AsSingle();
            container.Bind<GeometryBuffCalculator>().AsSingle();
            // Each factory takes the runtime arguments listed before its product type, most often
            // the unit it serves.
            container.BindFactory<Unit, HumanChooseTarget, HumanChooseTarget.Factory>();
            container.BindFactory<SelectTargetStrategy, SelectTargetStrategy.Factory>();
            container.BindFactory<Unit, EnemyIdentificationBasedOnAliances, EnemyIdentificationBasedOnAliances.Factory>();
            container.BindFactory<Unit, SelectTargetWeight, RobotChooseTarget, RobotChooseTarget.Factory>();
            container.BindFactory<Unit, RobotIsEnemyIdentification, RobotIsEnemyIdentification.Factory>();
            container.BindFactory<Unit, HumanUnitIsEnemyIdentification, HumanUnitIsEnemyIdentification.Factory>();
            return container;
        }

        /// <summary>
        /// A human unit made from its HumanUnitConfig with its armor and weapon, as the game's
        /// human unit repository makes it.
        /// </summary>
        public static HumanUnit Human(DiContainer container, string id, WorldPosition position)
        {
            // The registry is deserialized again on every call, and GetById picks the unit's
            // config.
            var config = Config<HumanUnitConfigRegistry>().GetById(id);
            var unit = new HumanUnit(container.Resolve<NavigationSettings>(), config);
            // Armor and weapon come from the container's repositories, using the ids given in the
            // config.
            unit.Armor.Value = container.Resolve<ArmorRepository>().GetById(config.ArmorId);
            unit.Weapon.Value = container.Resolve<WeaponRepository>().GetById(config.WeaponId);
            // The unit starts with no active skills.
            unit.ActiveSkills = new Apocalypse.Model.Entity.Skill.UnitSkill[0];
            unit.Position.Value = position;
            // The config id also serves as the instance id, so two units made from one id share
            // it.
            unit.InstanceId = id;
            return unit;
        }
    }
}
