/*
 * Wires the game scene's Zenject container. InstallBindings registers repositories, network
 * services, gameplay services, view and effect factories, world data, views, signals, command
 * processing, input controls and level generators, then sets the order in which a subset of them
 * run Initialize. Many registrations go through the private helpers at the bottom, which forward
 * to InjectionUtils with this installer's Container. Prefab fields set in the Unity Inspector
 * supply what the prefab-backed singletons and factories instantiate. Nothing here builds objects
 * itself: instances appear when the container resolves them after installation, and NonLazy
 * bindings are created at startup even when nothing asks for them.
 */
using Apocalypse.Commands;
using Apocalypse.Commands.Entity;
using Apocalypse.Commands.Game;
using Apocalypse.Commands.Misc;
using Apocalypse.Commands.UnitAction;
using static Apocalypse.Commands.UnitAction.ActiveGameplayBotSequence;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data.Spatial;
using Apocalypse.GameMenu.Service;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Behavior;
using Apocalypse.Model.Entity.Skill;
using static Apocalypse.Model.ObstacleObject;
using Apocalypse.Model.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services;
using Apocalypse.Services.DayTime;
using Apocalypse.Services.Enemy;
using Apocalypse.Services.Entity;
using Apocalypse.Services.Events;
using Apocalypse.Services.Input;
using Apocalypse.Services.LevelGen;
using Apocalypse.Services.LevelGen.CustomChunks;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelGen.PlacementRules;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Service;
using Apocalypse.Services.Network.Service.GameState;
using Apocalypse.Services.UI;
using Apocalypse.Setup.Registry;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View;
using Apocalypse.View.DebugView;
using Apocalypse.View.Effects;
using Apocalypse.View.Entity;
using Apocalypse.View.Lightning;
using Apocalypse.View.Spatial;
using Apocalypse.View.UI;
using Apocalypse.View.Utils;
using Assets.Scripts.Services.Input;
using Services.Commands.UnitAction.Components;
using Services.LevelInit;
using UnityEngine;
using View.Debug;
using Zenject;

namespace Apocalypse.Bootstrap
{
    public class GameInstaller : MonoInstaller
    {
        /// <summary>
        /// The Header attribute labels the Inspector group that starts at this field. Each public
        /// field in this class, including the camera, canvas and root views, is handed to
        /// ToSinglePrefab, FactoryFromPrefab or BindFactory().FromPrefab by one of the install
        /// methods, so each must be assigned in the scene for its binding to have something to
        /// instantiate.
        /// </summary>
        [Header("Entity Views")] public ActivatableMechanismView ActivatableMechanismViewPrefab;
        public ActivatorContainerView ActivatorContainerViewPrefab;
        public Camera CameraPrefab;

        public Canvas CanvasPrefab;
        public CropContainerView CropContainerViewPrefab;
        public DroneUnitView DroneUnitViewPrefab;
        public EntityRootView EntityRootViewPrefab;

        public EffectRootView EffectRootViewPrefab;
        public GlobalPoolRootView GlobalPoolRootViewPrefab;

        public CoreView CorePrefab;
        public HumanUnitView HumanUnitViewPrefab;

        public LightView LightPrefab;
        public MobAlertView MobAlertViewPrefab;

        /// <summary>
        /// Unlike its neighbours this field has no Prefab suffix, but it is used the same way:
        /// InstallViews passes it to ToSinglePrefab to make the shared NavView.
        /// </summary>
        public NavView NavView;
        public PageView PageViewPrefab;

        /// <summary>
        /// Field names and bound types differ here. ResourceSupplyViewPrefab holds a
        /// ResourceGeneratorView and ResourceViewPrefab holds a ResourcePlaceView, and
        /// InstallEntityFactories pairs each with the factory of its own type.
        /// </summary>
        public ResourceGeneratorView ResourceSupplyViewPrefab;
        public ResourcePlaceView ResourceViewPrefab;
        public RobotView RobotViewPrefab;

        public WarnSignView WarnSignViewPrefab;

        /// <summary>
        /// Feeds the ClientSyncTestTransform factory in InstallEntityFactories; like the other
        /// prefab fields, it is only used as a factory source.
        /// </summary>
        public ClientSyncTestTransform ClientSyncTestTransformPrefab;

        /// <summary>
        /// Feeds the HarpoonEffectView factory in InstallEntityFactories, which builds harpoon
        /// views from this prefab.
        /// </summary>
        public HarpoonEffectView TempHarpoonViewPrefab;

        /// <summary>
        /// Zenject entry point, called when the container installs this scene. Each step only
        /// records bindings, and objects are created when resolved afterwards, so the sequence of
        /// these calls does not decide construction order. Only SetupInitializationOrder, run last,
        /// fixes when selected types get their Initialize call.
        /// </summary>
        public override void InstallBindings()
        {
            InitRepositories();
            InstallNetwork();
            InstallServices();
            InstallEntityFactories();
            InstallWorldData();
            InstallViews();
            InstallSignalProcessing();
            InstallCommandProcessing();
            InstallControlls();

            // Generator bindings are registered after the controls, but LevelGeneratorContext
            // still initializes first because its place comes from the execution order set next,
            // not from where it is bound.
            InstallGenerators();

            SetupInitializationOrder();
        }

        /// <summary>
        /// Zenject runs IInitializable.Initialize in ascending order of these numbers, and types
        /// given no number default to 0, so they all initialize before any type listed here.
        /// Example: LevelGeneratorContext (10) goes before GameViewport (30), which precedes
        /// NavModel (50) and VertexLightning (60). World loading follows at 100 and 130, and
        /// BotDelayController at 1000 comes last. A number only takes effect for a type that is
        /// bound as IInitializable.
        /// </summary>
        private void SetupInitializationOrder()
        {
            Container.BindInitializableExecutionOrder<LevelGeneratorContext>(10);
            Container.BindInitializableExecutionOrder<GameViewport>(30);
            Container.BindInitializableExecutionOrder<NavModel>(50);
            Container.BindInitializableExecutionOrder<VertexLightning>(60);

            // WorldEntityLoader (100) initializes before WorldManager (130), and both come after
            // the viewport, navigation model and lighting have initialized.
            Container.BindInitializableExecutionOrder<WorldEntityLoader>(100);
            Container.BindInitializableExecutionOrder<WorldManager>(130);

            // CommandSignalBridgeInDefaultMode and CameraController share 150, so this code sets
            // no order between the two. Both follow WorldManager (130) and precede
            // BattleCommandSetStarter (250).
            Container.BindInitializableExecutionOrder<CommandSignalBridgeInDefaultMode>(150);
            Container.BindInitializableExecutionOrder<CameraController>(150);

            // BattleCommandSetStarter at 250 runs after WorldEntityLoader, WorldManager, the
            // default-mode command bridge and the camera controller have initialized.
            // CameraAutopilotSelector then follows at 300, after the controller it works beside.
            Container.BindInitializableExecutionOrder<BattleCommandSetStarter>(250);
            Container.BindInitializableExecutionOrder<CameraAutopilotSelector>(300);
            Container.BindInitializableExecutionOrder<BotDelayController>(1000);
        }

        /// <summary>
        /// Repositories and registries are each registered once through the helper. None of them is
        /// listed in SetupInitializationOrder, so any Initialize they implement runs at the default
        /// order 0, ahead of the ordered services.
        /// </summary>
        private void InitRepositories()
        {
            ToSingleWithAllInterfaces<TileTextureRepository>();
            ToSingleWithAllInterfaces<ViewEffectBindingRepository>();
            ToSingleWithAllInterfaces<ViewToModelBindingRepository>();

            ToSingleWithAllInterfaces<CustomChunkRegistry>();

            ToSingleWithAllInterfaces<ModificationRepository>();

            ToSingleWithAllInterfaces<EnemyWaveRepository>();
            ToSingleWithAllInterfaces<RobotUnitRepository>();
            ToSingleWithAllInterfaces<ArmorRepository>();
            ToSingleWithAllInterfaces<WeaponRepository>();
            ToSingleWithAllInterfaces<SkillRepository>();
            ToSingleWithAllInterfaces<StructureRepository>();

            ToSingleWithAllInterfaces<ModificatorItemRepository>();

            ToSingleWithAllInterfaces<SkillEffectRepository>();
            ToSingleWithAllInterfaces<HumanUnitRepository>();
            ToSingleWithAllInterfaces<CoreUnitRepository>();
            ToSingleWithAllInterfaces<EntityUpgradeRepository>();
            ToSingleWithAllInterfaces<EventRepository>();
            ToSingleWithAllInterfaces<PowerupRepository>();
            // The nested PowerupRepository.Factory gets its own singleton registration next to the
            // repository, so the repository and its factory can be injected separately.
            ToSingleWithAllInterfaces<PowerupRepository.Factory>();

            // EntityIndexer sits with the repositories but, like them, is a single shared instance
            // resolved on first request.
            ToSingleWithAllInterfaces<EntityIndexer>();
        }

        /// <summary>
        /// Battle networking: service initializer, command serializers, tick, room, state-dump and
        /// raycast-dump services, plus TestSynchronizedFloatOperations. Each is one shared
        /// instance.
        /// </summary>
        private void InstallNetwork()
        {
            ToSingleWithAllInterfaces<BattleServiceInitializer>();
            ToSingleWithAllInterfaces<PlayerCommandSerializer>();
            ToSingleWithAllInterfaces<BattleCommandSerializer>();
            ToSingleWithAllInterfaces<TickService>();
            ToSingleWithAllInterfaces<DumpStateService>();
            ToSingleWithAllInterfaces<BattleRoomService>();
            ToSingleWithAllInterfaces<DumpRaycastService>();
            ToSingleWithAllInterfaces<TestSynchronizedFloatOperations>();
        }

        /// <summary>
        /// Core gameplay services: game flow, scoring, house building, navigation, obstacle and
        /// vision pools, event bus, scene roots, schedulers, entity and unit managers, state
        /// effects and enemy spawning. Of these, only WorldManager, NavModel and
        /// BattleCommandSetStarter get an explicit Initialize slot.
        /// </summary>
        private void InstallServices()
        {
            ToSingleWithAllInterfaces<PowerupEffectPlayer>();
            ToSingleWithAllInterfaces<BattleCommandSetStarter>();
            ToSingleWithAllInterfaces<WorldManager>();
            ToSingleWithAllInterfaces<EarlyFixedTickManager>();

            ToSingleWithAllInterfaces<GameOverProcessor>();
            ToSingleWithAllInterfaces<PlayerScoreCalculator>();

            ToSingleWithAllInterfaces<HouseBuilder>();
            ToSingleWithAllInterfaces<PredefinedHousesBuilder>();

            ToSingleWithAllInterfaces<Nav2DProvider>();
            ToSingleWithAllInterfaces<NavigationInfo>();
            ToSingleWithAllInterfaces<NavigationTools>();
            ToSingleWithAllInterfaces<NavigationDebugVisualizer>();
            ToSingleWithAllInterfaces<NavigationSystem>();
            ToSingleWithAllInterfaces<NavigationFieldBuilder>();
            ToSingleWithAllInterfaces<WaitForPlayerController>();
            ToSingleWithAllInterfaces<PracticeModeController>();
            // NavigationGridHandler is bound once with AsCached as itself, and SynchronizedTickable
            // resolves to that same instance.
            Container.Bind<NavigationGridHandler>().To<NavigationGridHandler>().AsCached();
            // These two lines register only the NavigationGridHandler and SynchronizedTickable
            // contracts, so any other interface the handler implements is not bound by them.
            // Switching the first line to a transient scope would give SynchronizedTickable
            // consumers a different handler from direct consumers.
            Container.Bind<SynchronizedTickable>().To<NavigationGridHandler>().FromResolve();
            ToSingleWithAllInterfaces<NativeWavefrontMarkingAlgorithm>();
            ToSingleWithAllInterfaces<UnusedNavigationGridDetector>();

            // ObstacleObject.Pool is also given an empty GameObject named by BindEmptyTransform.
            // That binding applies only when the pool is injected, so no other class receives this
            // GameObject.
            ToSingleWithAllInterfaces<ObstacleObject.Pool>();
            BindEmptyTransform<ObstacleObject.Pool>("ObstacleObjects");
            ToSingleWithAllInterfaces<NavModel>();

            ToSingleWithAllInterfaces<EventBus>();
            ToSingleWithAllInterfaces<EventBridge>();

            // VisionColliderPool is set up like the obstacle pool: a shared instance plus its own
            // empty "VisionColliders" GameObject, visible only to it.
            ToSingleWithAllInterfaces<VisionColliderPool>();
            BindEmptyTransform<VisionColliderPool>("VisionColliders");
            ToSingleWithAllInterfaces<Light2DColliderProvider>();

            // The three scene roots are singletons instantiated from their prefab fields. They are
            // registered in InstallServices rather than InstallViews, which does not affect how
            // they resolve.
            ToSinglePrefab<EntityRootView>(EntityRootViewPrefab);
            ToSinglePrefab<EffectRootView>(EffectRootViewPrefab);
            ToSinglePrefab<GlobalPoolRootView>(GlobalPoolRootViewPrefab);

            // Time and tick schedulers, entity and drone managers, unit behaviour, visibility,
            // movement, alliance and skill services are each one instance shared by every
            // consumer.
            ToSingleWithAllInterfaces<TimeScheduler>();
            ToSingleWithAllInterfaces<TickScheduler>();
            ToSingleWithAllInterfaces<EntityManager>();
            ToSingleWithAllInterfaces<DronePosessionManager>();
            ToSingleWithAllInterfaces<UnitBehaviorManager>();
            ToSingleWithAllInterfaces<VisibilityProperties>();
            ToSingleWithAllInterfaces<MovementProperties>();
            ToSingleWithAllInterfaces<UnitAlianceManager>();
            ToSingleWithAllInterfaces<UnitSkillTransformer>();

            // Rules, state-effect storage and activation, reporting, player unit management,
            // buffs, masks and parameter calculation, each as a single shared instance.
            ToSingleWithAllInterfaces<RulesToSwitchUnitSkill>();
            ToSingleWithAllInterfaces<RulesToUpdateStateEffect>();
            ToSingleWithAllInterfaces<PostEffectController>();
            ToSingleWithAllInterfaces<StateEffectStorage>();
            ToSingleWithAllInterfaces<StateEffectActivator>();
            ToSingleWithAllInterfaces<SocialEventReporter>();
            ToSingleWithAllInterfaces<PlayerUnitManager>();
            ToSingleWithAllInterfaces<UnitBuffStorage>();
            ToSingleWithAllInterfaces<EntityMaskUtil>();
            ToSingleWithAllInterfaces<ParametersCalculator>();
            // Enemy difficulty, robot management, selection and spawning, followed by
            // BattleGameController, all singletons resolved on first use.
            ToSingleWithAllInterfaces<EnemyDifficultyController>();
            ToSingleWithAllInterfaces<EnemyRobotManager>();
            ToSingleWithAllInterfaces<EnemyRobotSelector>();
            ToSingleWithAllInterfaces<EnemyRobotSpawner>();
            ToSingleWithAllInterfaces<BattleGameController>();

            ToSingleWithAllInterfaces<SpawnPointResolver>();
        }

        /// <summary>
        /// Builds factories for entity views from the prefab fields, effect pools, and
        /// parameterised factories for model objects, commands and skill effects. In BindFactory,
        /// the type arguments before the last two are the arguments of Create, the second-to-last
        /// is the product and the last is the factory class. For example,
        /// BindFactory&lt;TileCoordinates, CellData, Tile, Tile.Factory&gt; gives
        /// Tile.Factory.Create(coords, cell), which returns a new Tile with both values passed into
        /// its injection.
        /// </summary>
        private void InstallEntityFactories()
        {
            // FactoryFromPrefab forwards each view type and prefab to InjectionUtils. The
            // BindFactory lines below do the same pairing inline, with a Factory<T> class and
            // FromPrefab.
            FactoryFromPrefab<RobotView>(RobotViewPrefab);
            FactoryFromPrefab<HumanUnitView>(HumanUnitViewPrefab);
            FactoryFromPrefab<DroneUnitView>(DroneUnitViewPrefab);
            FactoryFromPrefab<ActivatableMechanismView>(ActivatableMechanismViewPrefab);
            FactoryFromPrefab<CoreView>(CorePrefab);
            Container.BindFactory<ResourcePlaceView, Factory<ResourcePlaceView>>().FromPrefab(ResourceViewPrefab);
            Container.BindFactory<ResourceGeneratorView, Factory<ResourceGeneratorView>>()
                .FromPrefab(ResourceSupplyViewPrefab);
            Container.BindFactory<WarnSignView, Factory<WarnSignView>>().FromPrefab(WarnSignViewPrefab);
            Container.BindFactory<ClientSyncTestTransform, Factory<ClientSyncTestTransform>>()
                .FromPrefab(ClientSyncTestTransformPrefab);
            Container.BindFactory<HarpoonEffectView, Factory<HarpoonEffectView>>()
                .FromPrefab(TempHarpoonViewPrefab);

            Container.BindFactory<CropContainerView, Factory<CropContainerView>>()
                .FromPrefab(CropContainerViewPrefab);
            Container.BindFactory<ActivatorContainerView, Factory<ActivatorContainerView>>()
                .FromPrefab(ActivatorContainerViewPrefab);

            Container.BindFactory<PageView, Factory<PageView>>()
                .FromPrefab(PageViewPrefab);

            // Each effect pool is bound only under its generic ResourcePool contract, so consumers
            // must request, for example, ResourcePool<IShootEffect, ShootData>. A request for
            // ShootEffectPool itself has no binding here. Each pool is one shared instance.
            Container.Bind<ResourcePool<IShootEffect, ShootData>>().To<ShootEffectPool>().AsSingle();

            Container.Bind<ResourcePool<ISkillEffect, SkillData>>().To<SkillEffectPool>().AsSingle();
            Container.Bind<ResourcePool<IPowerupViewEffect, PowerupEffectData>>().To<PowerupEffectViewPool>()
                .AsSingle();
            Container.Bind<ResourcePool<IHitEffect, HitData>>().To<HitEffectPool>().AsSingle();
            Container.Bind<ResourcePool<IScheduledEffect, ScheduledEffectData>>().To<ScheduledEffectPool>().AsSingle();

            // BindAllInterfacesAndSelf with a single AsSingle makes the class and every interface
            // it implements resolve to one shared visualizer. The stealth visualizer is also
            // NonLazy, so it is created at startup even if nothing injects it.
            Container.BindAllInterfacesAndSelf<ShootEffectVisualizer>().To<ShootEffectVisualizer>().AsSingle();
            Container.BindAllInterfacesAndSelf<TempStealthTransitionVisualizer>().To<TempStealthTransitionVisualizer>()
                .AsSingle().NonLazy();

            // EffectFactory and ViewFactory are registered as their concrete classes only, each as
            // one shared instance.
            Container.Bind<EffectFactory>().AsSingle();
            Container.Bind<ViewFactory>().To<ViewFactory>().AsSingle();

            // Model factories: Page from PageData, Tile from coordinates plus cell data, Wall from
            // WallData. Each Create call returns a new object.
            Container.BindFactory<PageData, Page, Page.Factory>();
            Container.BindFactory<TileCoordinates, CellData, Tile, Tile.Factory>();
            Container.BindFactory<WallData, Wall, Wall.Factory>();

            // HumanMovementSystem.Factory is registered as a singleton class through the helper.
            // RobotMovementSystem's factory is built by BindFactory and takes the Unit as its
            // Create argument.
            ToSingleWithAllInterfaces<HumanMovementSystem.Factory>();
            Container.BindFactory<Unit, RobotMovementSystem, RobotMovementSystem.Factory>();

            // Command factories take the command's inputs as Create arguments. For example,
            // ChangeUnitWeaponCommand.Factory.Create(unit, weapon) returns a new command carrying
            // that unit and weapon.
            Container.BindFactory<Unit, CropContainer, ClearCropContainerCommand,
                ClearCropContainerCommand.Factory>();
            Container.BindFactory<Unit, Weapon, ChangeUnitWeaponCommand, ChangeUnitWeaponCommand.Factory>();
            Container.BindFactory<TileCoordinates, ResourceAmount, AddResourceCommand, AddResourceCommand.Factory>();
            Container.BindFactory<WorldPosition, ExplosionData, ExplosionCommand, ExplosionCommand.Factory>();

            ToSingleWithAllInterfaces<EntityViewController>();

            // StructureViewPool can be reached only as ResourcePool<StructureView, Structure>.
            // Structures themselves come from Structure.Factory, given StructureData.
            Container.Bind<ResourcePool<StructureView, Structure>>().To<StructureViewPool>().AsSingle();
            Container.BindFactory<StructureData, Structure, Structure.Factory>();

            // FromFactory hands creation to VisualizerFactory, so which IVisualizer comes back for
            // a given IVisualizableAction is decided there and not by a constructor binding.
            Container.BindFactory<IVisualizableAction, IVisualizer, Factory<IVisualizableAction, IVisualizer>>()
                .FromFactory<VisualizerFactory>();

            // No scope is given, so Zenject's default transient scope applies and every injection
            // of UIObjectOutline.Pool receives a new pool.
            Container.Bind<UIObjectOutline.Pool>();

            // Each skill effect class gets a Factory<SkillEffectConfig, T>, so an effect is built
            // from its config at run time. An effect class with no line here has no factory in
            // this container.
            Container.BindFactory<SkillEffectConfig, TeleportEffect, Factory<SkillEffectConfig, TeleportEffect>>();
            Container.BindFactory<SkillEffectConfig, DamageEffect, Factory<SkillEffectConfig, DamageEffect>>();
            Container.BindFactory<SkillEffectConfig, NoReducableDamageEffect, Factory<SkillEffectConfig, NoReducableDamageEffect>>();
            Container.BindFactory<SkillEffectConfig, ObstacleAreaDamageEffect, Factory<SkillEffectConfig, ObstacleAreaDamageEffect>>();
            Container.BindFactory<SkillEffectConfig, PushEffect, Factory<SkillEffectConfig, PushEffect>>();
            Container.BindFactory<SkillEffectConfig, MisidentificationEffect, Factory<SkillEffectConfig, MisidentificationEffect>>();
            Container.BindFactory<SkillEffectConfig, HealEffect, Factory<SkillEffectConfig, HealEffect>>();
            Container.BindFactory<SkillEffectConfig, ResurrectEffect, Factory<SkillEffectConfig, ResurrectEffect>>();
            Container.BindFactory<SkillEffectConfig, InvisibleEffect, Factory<SkillEffectConfig, InvisibleEffect>>();
            Container.BindFactory<SkillEffectConfig, ChangeSpeedEffect, Factory<SkillEffectConfig, ChangeSpeedEffect>>();
            Container.BindFactory<SkillEffectConfig, ChangeVisibleRadiusEffect, Factory<SkillEffectConfig, ChangeVisibleRadiusEffect>>();
            Container.BindFactory<SkillEffectConfig, ChangeAttackRadiusEffect, Factory<SkillEffectConfig, ChangeAttackRadiusEffect>>();
            Container.BindFactory<SkillEffectConfig, VacuumEffect, Factory<SkillEffectConfig, VacuumEffect>>();
            Container.BindFactory<SkillEffectConfig, HarpoonEffect, Factory<SkillEffectConfig, HarpoonEffect>>();
            Container.BindFactory<SkillEffectConfig, BuffPropertyEffect, Factory<SkillEffectConfig, BuffPropertyEffect>>();

            // Drone launch and explode effects follow the same pattern as the other skill effects:
            // one factory per class, created from a SkillEffectConfig.
            Container.BindFactory<SkillEffectConfig, LaunchDroneEffect, Factory<SkillEffectConfig, LaunchDroneEffect>>();
            Container.BindFactory<SkillEffectConfig, ExplodeDroneEffect, Factory<SkillEffectConfig, ExplodeDroneEffect>>();

            // PowerupPlace.Factory.Create takes the powerup and the world position where it is
            // placed.
            Container.BindFactory<IPowerup, WorldPosition, PowerupPlace, PowerupPlace.Factory>();
        }

        /// <summary>
        /// World state is registered as single shared instances: game time, level, world, player
        /// info, field-of-view observers, viewport sizing, viewport and world builder.
        /// </summary>
        private void InstallWorldData()
        {
            ToSingleWithAllInterfaces<GameTime>();
            ToSingleWithAllInterfaces<Level>();
            ToSingleWithAllInterfaces<World>();
            ToSingleWithAllInterfaces<PlayerInfo>();
            ToSingleWithAllInterfaces<FovObserverCollection>();
            ToSingleWithAllInterfaces<GameViewportSizeResolver>();
            ToSingleWithAllInterfaces<GameViewport>();
            ToSingleWithAllInterfaces<WorldBuilder>();
        }

        /// <summary>
        /// View-side bindings: the canvas, camera, alert, light and nav views from prefabs, a
        /// LevelView created from scratch, and the view pools, caches, skin loaders, UX effect
        /// factories, lighting and rendering helpers.
        /// </summary>
        private void InstallViews()
        {
            ToSinglePrefab<Canvas>(CanvasPrefab);
            ToSinglePrefab<Camera>(CameraPrefab);
            ToSinglePrefab<MobAlertView>(MobAlertViewPrefab);
            // LevelView comes from no prefab. FromGameObject creates a new GameObject to host it,
            // and AsSingle makes that one instance shared.
            Container.Bind<LevelView>().FromGameObject().AsSingle();
            ToSinglePrefab<LightView>(LightPrefab);
            ToSingleWithAllInterfaces<PageViewPool>();
            ToSingleWithAllInterfaces<EntityViewPool>();
            ToSingleWithAllInterfaces<PageMeshCache>();
            ToSinglePrefab<NavView>(NavView);
            ToSingleWithAllInterfaces<AlertHandler>();
            ToSingleWithAllInterfaces<ResourceSkinLoader>();
            // The nested skin factories of ResourceSkinLoader are registered as their own
            // singletons, separately from the loader.
            ToSingleWithAllInterfaces<ResourceSkinLoader.HumanSkinFactory>();
            ToSingleWithAllInterfaces<ResourceSkinLoader.ResourceSkinFactory>();
            ToSingleWithAllInterfaces<PowerupViewPool>();
            ToSingleWithAllInterfaces<UxEffectFactory>();
            ToSingleWithAllInterfaces<UxFollowEffectFactory>();
            ToSingleWithAllInterfaces<ScheduledSkillVisualizer>();
            ToSingleWithAllInterfaces<UIUnitManager>();
            // VertexLightning is registered here, and its Initialize runs at 60, after NavModel
            // and before world loading.
            ToSingleWithAllInterfaces<VertexLightning>();
            ToSingleWithAllInterfaces<RenderingLayersProcessor>();

            // The text popup pool is exposed only through IResourcePool<UITextPopup,
            // UITextPopup.Params>, so consumers must ask for that interface.
            Container.Bind<IResourcePool<UITextPopup, UITextPopup.Params>>().To<TextPopupPool>().AsSingle();
            // WhenInjectedInto checks the concrete object being injected, so TextPopupPool still
            // receives its "UITextPopups" GameObject even though it is bound under an interface.
            BindEmptyTransform<TextPopupPool>("UITextPopups");
        }

        /// <summary>
        /// Each signal type is bound together with its nested Trigger. In Zenject's signal API,
        /// listeners subscribe to the signal and senders inject the Trigger to raise it, so adding
        /// a new signal needs both lines.
        /// </summary>
        private void InstallSignalProcessing()
        {
            Container.BindSignal<HintActionSignal>();
            Container.BindTrigger<HintActionSignal.Trigger>();
            Container.BindSignal<ZoomSignal>();
            Container.BindTrigger<ZoomSignal.Trigger>();
            Container.BindSignal<MoveCameraSignal>();
            Container.BindTrigger<MoveCameraSignal.Trigger>();
            Container.BindSignal<SelectObjectSignal>();
            Container.BindTrigger<SelectObjectSignal.Trigger>();
            Container.BindSignal<DoubleTapSignal>();
            Container.BindTrigger<DoubleTapSignal.Trigger>();
            Container.BindSignal<DoubleTapUnitSignal>();
            Container.BindTrigger<DoubleTapUnitSignal.Trigger>();
            Container.BindSignal<DragSignal>();
            Container.BindTrigger<DragSignal.Trigger>();
            Container.BindSignal<TapSignal>();
            Container.BindTrigger<TapSignal.Trigger>();
            Container.BindSignal<CoreSelectedSignal>();
            Container.BindTrigger<CoreSelectedSignal.Trigger>();
            Container.BindSignal<ExecutiveEntitySelectedSignal>();
            Container.BindTrigger<ExecutiveEntitySelectedSignal.Trigger>();
            Container.BindSignal<ExecutiveEntityCenterInCameraSignal>();
            Container.BindTrigger<ExecutiveEntityCenterInCameraSignal.Trigger>();
            Container.BindSignal<ResourcePlaceSelectedSignal>();
            Container.BindTrigger<ResourcePlaceSelectedSignal.Trigger>();
            Container.BindSignal<ResourceGeneratorSelectedSignal>();
            Container.BindTrigger<ResourceGeneratorSelectedSignal.Trigger>();
            Container.BindSignal<WarnSignSelectedSignal>();
            Container.BindTrigger<WarnSignSelectedSignal.Trigger>();
            Container.BindSignal<CropContainerSelectedSignal>();
            Container.BindTrigger<CropContainerSelectedSignal.Trigger>();
            Container.BindSignal<ActivatorContainerSelectedSignal>();
            Container.BindTrigger<ActivatorContainerSelectedSignal.Trigger>();
            Container.BindSignal<PlayerUnitSelectedSignal>();
            Container.BindTrigger<PlayerUnitSelectedSignal.Trigger>();
            Container.BindSignal<EnemyRobotSelectedSignal>();
            Container.BindTrigger<EnemyRobotSelectedSignal.Trigger>();
            Container.BindSignal<SwitchUIToSkillModeSignal>();
            Container.BindTrigger<SwitchUIToSkillModeSignal.Trigger>();
            Container.BindSignal<ApplySkillToAutoTargetSignal>();
            Container.BindTrigger<ApplySkillToAutoTargetSignal.Trigger>();
            Container.BindSignal<UpdateSkillDecalViewSignal>();
            Container.BindTrigger<UpdateSkillDecalViewSignal.Trigger>();
            Container.BindSignal<SwitchSkillPanelToDragModeSignal>();
            Container.BindTrigger<SwitchSkillPanelToDragModeSignal.Trigger>();
            Container.BindSignal<CancelUISkillModeSignal>();
            Container.BindTrigger<CancelUISkillModeSignal.Trigger>();
            Container.BindSignal<KillUnitSignal>();
            Container.BindTrigger<KillUnitSignal.Trigger>();
            Container.BindSignal<PlayerMessageSignal>();
            Container.BindTrigger<PlayerMessageSignal.Trigger>();
            Container.BindSignal<AttackingTargetUpdatedSignal>();
            Container.BindTrigger<AttackingTargetUpdatedSignal.Trigger>();
            Container.BindSignal<ClickedUISkillButtonSignal>();
            Container.BindTrigger<ClickedUISkillButtonSignal.Trigger>();
            Container.BindSignal<TempCancelSkillSignal>();
            Container.BindTrigger<TempCancelSkillSignal.Trigger>();
            Container.BindSignal<TempShowCancelSkillButtonSignal>();
            Container.BindTrigger<TempShowCancelSkillButtonSignal.Trigger>();
            Container.BindSignal<UIClickedPlayerEntitySignal>();
            Container.BindTrigger<UIClickedPlayerEntitySignal.Trigger>();
            Container.BindSignal<UIDoubleClickedPlayerEntitySignal>();
            Container.BindTrigger<UIDoubleClickedPlayerEntitySignal.Trigger>();
            Container.BindSignal<PlayerUnitScheduledSkillSignal>();
            Container.BindTrigger<PlayerUnitScheduledSkillSignal.Trigger>();
            Container.BindSignal<UnitEndApplySkillSignal>();
            Container.BindTrigger<UnitEndApplySkillSignal.Trigger>();
            Container.BindSignal<UnitStartApplySkillSignal>();
            Container.BindTrigger<UnitStartApplySkillSignal.Trigger>();
            Container.BindSignal<UnitStartHunterSignal>();
            Container.BindTrigger<UnitStartHunterSignal.Trigger>();
            Container.BindSignal<EnemyWaveSpawnedSignal>();
            Container.BindTrigger<EnemyWaveSpawnedSignal.Trigger>();
            Container.BindSignal<EventCreatedSignal>();
            Container.BindTrigger<EventCreatedSignal.Trigger>();
            Container.BindSignal<GeometryRepairedSignal>();
            // This Trigger is bound only for RepairGeometryAction, so any other class asking for
            // GeometryRepairedSignal.Trigger finds no binding. The signal itself stays injectable
            // anywhere. RepairGeometryAction instances come from the factory bound in
            // InstallCommandProcessing, and injection through that factory still meets this
            // condition.
            Container.BindTrigger<GeometryRepairedSignal.Trigger>().WhenInjectedInto<RepairGeometryAction>();
            Container.BindSignal<HitPointsChanged>();
            Container.BindTrigger<HitPointsChanged.Trigger>();
            Container.BindSignal<ReloadWeaponStartedSignal>();
            Container.BindTrigger<ReloadWeaponStartedSignal.Trigger>();
            Container.BindSignal<WeaponChangedSignal>();
            Container.BindTrigger<WeaponChangedSignal.Trigger>();
            Container.BindSignal<IsGettingHitSignal>();
            Container.BindTrigger<IsGettingHitSignal.Trigger>();
            Container.BindSignal<IsDodgedSignal>();
            Container.BindTrigger<IsDodgedSignal.Trigger>();
            Container.BindSignal<GeometryDamagedSignal>();
            Container.BindTrigger<GeometryDamagedSignal.Trigger>();
            Container.BindSignal<CheckContainerSignal>();
            Container.BindTrigger<CheckContainerSignal.Trigger>();
            Container.BindSignal<ClearContainerSignal>();
            Container.BindTrigger<ClearContainerSignal.Trigger>();
            Container.BindSignal<ChangeWeaponSignal>();
            Container.BindTrigger<ChangeWeaponSignal.Trigger>();
            Container.BindSignal<OnClickNotificationSignal>();
            Container.BindTrigger<OnClickNotificationSignal.Trigger>();
            Container.BindSignal<ShowHideNotificationIndicatorSignal>();
            Container.BindTrigger<ShowHideNotificationIndicatorSignal.Trigger>();
            Container.BindSignal<StartGameSignal>();
            Container.BindTrigger<StartGameSignal.Trigger>();
            Container.BindSignal<LocalGameOverSignal>();
            Container.BindTrigger<LocalGameOverSignal.Trigger>();
            Container.BindSignal<PlayerGameOverSignal>();
            Container.BindTrigger<PlayerGameOverSignal.Trigger>();
            Container.BindSignal<BattleEndSignal>();
            Container.BindTrigger<BattleEndSignal.Trigger>();

            // Powerup activation and deactivation have separate signal and Trigger pairs, bound
            // the same unrestricted way as the rest.
            Container.BindSignal<PowerupActivatedSignal>();
            Container.BindTrigger<PowerupActivatedSignal.Trigger>();

            Container.BindSignal<PowerupDeactivatedSignal>();
            Container.BindTrigger<PowerupDeactivatedSignal.Trigger>();

            Container.BindSignal<ActivatingContainerProgressSignal>();
            Container.BindTrigger<ActivatingContainerProgressSignal.Trigger>();
            Container.BindSignal<UpdatedLocalUnitSkillsSignal>();
            Container.BindTrigger<UpdatedLocalUnitSkillsSignal.Trigger>();
            Container.BindSignal<WeaponWarmupChangedSignal>();
            Container.BindTrigger<WeaponWarmupChangedSignal.Trigger>();

            Container.BindSignal<ContainerActivatedSignal>();
            Container.BindTrigger<ContainerActivatedSignal.Trigger>();

            Container.BindSignal<UnitBuffUpdatedSignal>();
            Container.BindTrigger<UnitBuffUpdatedSignal.Trigger>();

            Container.BindSignal<TransformateUnitSkillSignal>();
            Container.BindTrigger<TransformateUnitSkillSignal.Trigger>();
            Container.BindSignal<SelectNextUnitSignal>();
            Container.BindTrigger<SelectNextUnitSignal.Trigger>();

            Container.BindSignal<EntityStateEffectAddedSignal>();
            Container.BindTrigger<EntityStateEffectAddedSignal.Trigger>();

            Container.BindSignal<EntityStateEffectRemovedSignal>();
            Container.BindTrigger<EntityStateEffectRemovedSignal.Trigger>();

            Container.BindSignal<ActivateTotemEffectSignal>();
            Container.BindTrigger<ActivateTotemEffectSignal.Trigger>();

            Container.BindSignal<UpdatedEntityPropertySignal>();
            Container.BindTrigger<UpdatedEntityPropertySignal.Trigger>();

            Container.BindSignal<AddVacuumEffectSignal>();
            Container.BindTrigger<AddVacuumEffectSignal.Trigger>();

            Container.BindSignal<AddHarpoonEffectSignal>();
            Container.BindTrigger<AddHarpoonEffectSignal.Trigger>();

            Container.BindSignal<IsHarpoonedSignal>();
            Container.BindTrigger<IsHarpoonedSignal.Trigger>();

            // Door, scene-observation and the other entity-state signals below are unrestricted:
            // any class can subscribe or fire them.
            Container.BindSignal<OpenCloseDoorSignal>();
            Container.BindTrigger<OpenCloseDoorSignal.Trigger>();

            Container.BindSignal<ObserveSceneSignal>();
            Container.BindTrigger<ObserveSceneSignal.Trigger>();
        }

        /// <summary>
        /// Input and presentation control: the action tracker, command-signal bridges, auto skill
        /// targeting, gesture processing, entity info, windows, the UI bridge, and the camera with
        /// its autopilots.
        /// </summary>
        private void InstallControlls()
        {
            // Two int values with identifiers, 60 as "trackingInterval" and 12 as "periods", both
            // visible only to ActionTracker. The identifiers must match what ActionTracker
            // requests, and the condition keeps these ints from answering int requests made by any
            // other class.
            Container.Bind<int>().WithId("trackingInterval")
                .FromInstance(60)
                .WhenInjectedInto<ActionTracker>();
            Container.Bind<int>().WithId("periods")
                .FromInstance(12)
                .WhenInjectedInto<ActionTracker>();
            ToSingleWithAllInterfaces<ActionTracker>();

            // The selector and both mode bridges are shared singletons. Only the default-mode
            // bridge has an explicit Initialize slot, at 150.
            ToSingleWithAllInterfaces<CommandSignalBridgeSelector>();
            ToSingleWithAllInterfaces<CommandSignalBridgeInDefaultMode>();
            ToSingleWithAllInterfaces<CommandSignalBridgeInSkillMode>();

            ToSingleWithAllInterfaces<ExperimentalAutoSkillTargeting>();

            ToSingleWithAllInterfaces<GestureProcessor>();
            ToSingleWithAllInterfaces<EntityInfoPresenter>();
            ToSingleWithAllInterfaces<MainGameWindowFactories>();
            ToSingleWithAllInterfaces<WindowManager>();
            ToSingleWithAllInterfaces<UISignalBridge>();

            // CameraController initializes at 150. The selector among the three autopilot variants
            // is NonLazy, so it exists from startup whether or not anything injects it, and its
            // Initialize runs at 300, after the controller.
            ToSingleWithAllInterfaces<CameraController>();
            ToSingleWithAllInterfaces<CameraAutopilotManual>();
            ToSingleWithAllInterfaces<CameraAutopilotAutoFull>();
            ToSingleWithAllInterfaces<CameraAutopilotAutoSimple>();
            ToSingleWithAllInterfaces<CameraAutopilotSelector>().NonLazy();
        }

        /// <summary>
        /// Command handling: processors, damage and hit services, bot parameters and controllers,
        /// factories for action sequences, targeting and commands, and the loaders that place world
        /// entities.
        /// </summary>
        private void InstallCommandProcessing()
        {
            // Sequence and action parameter objects are singletons, so every sequence of a type
            // shares one parameter instance, and changing it affects all of them.
            ToSingleWithAllInterfaces<SelfGuardedMoveSequenceParams>();
            ToSingleWithAllInterfaces<UnitAttackActionParams>();
            ToSingleWithAllInterfaces<SelfGuardingActionSequenceParams>();
            ToSingleWithAllInterfaces<CommandProcessor>();
            ToSingleWithAllInterfaces<CommandProcessorSignalBridge>();
            ToSingleWithAllInterfaces<UnitCommandProcessor>();
            ToSingleWithAllInterfaces<PlayerCommandProcessor>();

            ToSingleWithAllInterfaces<PushController>();
            ToSingleWithAllInterfaces<EntityDamager>();
            ToSingleWithAllInterfaces<UnitDeathReporter>();

            ToSingleWithAllInterfaces<AchievementController>();
            ToSingleWithAllInterfaces<HarpoonLauncher>();
            ToSingleWithAllInterfaces<EntityHarpooner>();

            // Unlike the helper calls, a plain Bind<T>().AsSingle() registers only the concrete
            // class. These services must therefore be injected by their class type, not by an
            // interface.
            Container.Bind<HitController>().AsSingle();
            Container.Bind<WeaponHandler>().AsSingle();
            Container.Bind<WeaponRangeShooter>().AsSingle();
            Container.Bind<DamageCalculator>().AsSingle();
            Container.Bind<BulletRaycaster>().AsSingle();
            Container.Bind<AffectedEntitySelector>().AsSingle();
            Container.Bind<AreaOfEffectController>().AsSingle();
            Container.Bind<ObstacleDamager>().AsSingle();
            Container.Bind<GeometryBuffCalculator>().AsSingle();
            Container.Bind<SkillEffectPlayer>().AsSingle();
            Container.Bind<BotSkillApplier>().AsSingle();

            // Bot sequence parameter holders are shared single instances, bound by concrete class
            // only.
            Container.Bind<ActiveGameplayBotSequenceParams>().AsSingle();
            Container.Bind<BotHunterToDestinationSequenceParams>().AsSingle();
            Container.Bind<UnitSkillActionParams>().AsSingle();
            Container.Bind<PrototypeUnitMoveSequenceParams>().AsSingle();

            Container.Bind<FriendlyBotProtectionParams>().AsSingle();
            Container.Bind<FriendlyBotAttackingParams>().AsSingle();
            Container.Bind<FriendlyBotSequenceParams>().AsSingle();
            Container.Bind<EnemyBotSequenceParams>().AsSingle();
            Container.Bind<PrototypeUnitHunterSequenceParams>().AsSingle();

            // BotDelayController is registered here and is the last listed type to initialize, at
            // 1000.
            ToSingleWithAllInterfaces<BotDelayController>();
            ToSingleWithAllInterfaces<BotDifficultyController>();
            ToSingleWithAllInterfaces<PlayerEfficiencyCounter>();
            ToSingleWithAllInterfaces<PrototypeAutoAttackVisualizer>();
            // These sequence and action factories are registered as singleton classes through the
            // helper. The factories below are instead made by BindFactory, with their Create
            // arguments listed as type parameters.
            ToSingleWithAllInterfaces<OldSelfGuardingActionSequence.Factory>();
            ToSingleWithAllInterfaces<OldSelfGuardedMoveSequence.Factory>();
            ToSingleWithAllInterfaces<UnitAutopilotSequence.Factory>();
            ToSingleWithAllInterfaces<PrototypeAutoAttackController.Factory>();
            ToSingleWithAllInterfaces<ActiveGameplayBotSequence.Factory>();
            ToSingleWithAllInterfaces<BotHunterToDestinationSequence.Factory>();
            ToSingleWithAllInterfaces<BotPositionChooser.Factory>();
            ToSingleWithAllInterfaces<UnitSkillAction.Factory>();
            ToSingleWithAllInterfaces<SkillApplier.Factory>();
            ToSingleWithAllInterfaces<PrototypeUnitMoveSequence.Factory>();
            ToSingleWithAllInterfaces<UnitMoveAction.Factory>();
            ToSingleWithAllInterfaces<UnitAttackAction.Factory>();
            ToSingleWithAllInterfaces<FriendlyBotProtectionLogic.Factory>();
            ToSingleWithAllInterfaces<FriendlyBotAttackingLogic.Factory>();
            ToSingleWithAllInterfaces<FriendlyBotSequence.Factory>();
            ToSingleWithAllInterfaces<EnemyBotSequence.Factory>();
            ToSingleWithAllInterfaces<PrototypeUnitHunterSequence.Factory>();

            // Targeting and enemy-identification factories take the Unit they act for, and
            // SelectTargetStrategy.Factory takes no argument.
            Container.BindFactory<Unit, HumanChooseTarget, HumanChooseTarget.Factory>();
            Container.BindFactory<SelectTargetStrategy, SelectTargetStrategy.Factory>();
            Container
                .BindFactory<Unit, EnemyIdentificationBasedOnAliances, EnemyIdentificationBasedOnAliances.Factory>();

            Container.BindFactory<Unit, DebugBotAutopilotSequence, DebugBotAutopilotSequence.Factory>();
            Container.BindFactory<Unit, CoreUnit, RobotAutopilotSequence, RobotAutopilotSequence.Factory>();
            Container.BindFactory<Unit, ResourceGenerator, GatherResourceActionSequence, GatherResourceActionSequence.Factory>();
            Container.BindFactory<HumanUnit, CropContainer, GotoOpenChestActionSequence, GotoOpenChestActionSequence.Factory>();
            Container.BindFactory<Unit, Unit, RobotAttackHumanSequence, RobotAttackHumanSequence.Factory>();
            Container.BindFactory<Unit, CoreUnit, RobotAttackCoreSequence, RobotAttackCoreSequence.Factory>();
            Container.BindFactory<Unit, WorldPosition, RobotMoveAction, RobotMoveAction.Factory>();
            Container.BindFactory<Unit, WorldPosition, ScoutDroneActionSequence, ScoutDroneActionSequence.Factory>();
            // UnitMoveAction has two factories: UnitMoveAction.Factory, registered above, and this
            // FactoryWithNavFlags, whose Create takes a Unit, NavPointFlags and a WorldPosition.
            Container.BindFactory<Unit, NavPointFlags, WorldPosition, UnitMoveAction, UnitMoveAction.FactoryWithNavFlags>();
            Container.BindFactory<Unit, IRepairableGeometry, RepairGeometryActionSequence, RepairGeometryActionSequence.Factory>();
            Container.BindFactory<Unit, IDestroyableGeometry, WorldPosition, AttackDestroyableAction, AttackDestroyableAction.Factory>();
            // ExplodeDroneAction.Factory.Create takes a RobotUnit and two float values.
            Container.BindFactory<RobotUnit, float, float, ExplodeDroneAction, ExplodeDroneAction.Factory>();
            Container.BindFactory<Unit, IRepairableGeometry, RepairGeometryAction, RepairGeometryAction.Factory>();

            Container.BindFactory<Unit, SelectTargetWeight, RobotChooseTarget, RobotChooseTarget.Factory>();

            Container
                .BindFactory<Unit, RobotIsEnemyIdentification, RobotIsEnemyIdentification.Factory>();
            Container
                .BindFactory<Unit, HumanUnitIsEnemyIdentification, HumanUnitIsEnemyIdentification.Factory>();

            // Parameterless command factories: each Create call returns a new command built only
            // from injected services.
            Container.BindFactory<StateEffectsCommand, StateEffectsCommand.Factory>();
            Container.BindFactory<EnergyMechanicsCommand, EnergyMechanicsCommand.Factory>();
            Container.BindFactory<GeometryBuffActivationCommand, GeometryBuffActivationCommand.Factory>();
            Container.BindFactory<DoorOpenCloseCommand, DoorOpenCloseCommand.Factory>();
            Container.BindFactory<TotemEffectCommand, TotemEffectCommand.Factory>();
            Container.BindFactory<PowerupMechanicsCommand, PowerupMechanicsCommand.Factory>();
            Container.BindFactory<CheckGameOverCommand, CheckGameOverCommand.Factory>();
            Container.BindFactory<ContainerActivationCommand, ContainerActivationCommand.Factory>();
            Container.BindFactory<GlobalVisibilityCommand, GlobalVisibilityCommand.Factory>();
            Container.BindFactory<WeaponWarmupStateCommand, WeaponWarmupStateCommand.Factory>();
            Container.BindFactory<VacuumEffectCommand, VacuumEffectCommand.Factory>();
            Container.BindFactory<HarpoonEffectCommand, HarpoonEffectCommand.Factory>();
            Container.BindFactory<SetUnitIsAttackingCommand, SetUnitIsAttackingCommand.Factory>();

            Container.BindFactory<TickSchedulerCommand, TickSchedulerCommand.Factory>();
            Container.BindFactory<ActivatableMechanismsCommand, ActivatableMechanismsCommand.Factory>();

            Container.BindFactory<ResurrectUnitCommand, ResurrectUnitCommand.Factory>();

            // PowerupUnitAction.Factory.Create takes the powerup and the Unit it applies to.
            Container.BindFactory<IPowerup, Unit, PowerupUnitAction, PowerupUnitAction.Factory>();

            ToSingleWithAllInterfaces<PropertySetterFactory>();

            ToSingleWithAllInterfaces<UnitModificationsLoader>();
            // WorldEntityLoader initializes at 100, before WorldManager at 130.
            ToSingleWithAllInterfaces<WorldEntityLoader>();
        }

        /// <summary>
        /// Level generation: the context, page, region and main generators, the feature generators
        /// for roads, landscape, houses, gardens, custom chunks, grass, powerups and structures,
        /// and the placement rules. LevelGeneratorContext is the first listed type to initialize,
        /// at 10.
        /// </summary>
        private void InstallGenerators()
        {
            ToSingleWithAllInterfaces<LevelGeneratorContext>();
            ToSingleWithAllInterfaces<RandomPageGenerator>();
            ToSingleWithAllInterfaces<SinglePageGenerator>();
            ToSingleWithAllInterfaces<RegionGenerator>();
            ToSingleWithAllInterfaces<MainGenerator>();
            ToSingleWithAllInterfaces<RoadGenerator>();
            ToSingleWithAllInterfaces<LandscapeGenerator>();
            ToSingleWithAllInterfaces<HouseBlockGenerator>();
            ToSingleWithAllInterfaces<HouseGenerator>();
            ToSingleWithAllInterfaces<GardenSquareGenerator>();

            ToSingleWithAllInterfaces<CustomChunkGenerator>();
            ToSingleWithAllInterfaces<GrassGenerator>();
            ToSingleWithAllInterfaces<PowerupGenerator>();

            ToSingleWithAllInterfaces<StructureGenerator>();

            ToSingleWithAllInterfaces<HouseBlockPlacementRules>();
            ToSingleWithAllInterfaces<GardenPlacementRules>();

            // This binding answers only RegionGenerator's request for IGenerator, supplying a
            // MainGenerator. IGenerator requests from other classes are not served by this line.
            Container.Bind<IGenerator>().To<MainGenerator>()
                .AsSingle().WhenInjectedInto<RegionGenerator>();
        }

        /// <summary>
        /// Forwards to InjectionUtils with this installer's Container and returns its
        /// ArgumentsBinder, so call sites can chain further options such as NonLazy.
        /// </summary>
        private ArgumentsBinder ToSingleWithAllInterfaces<T>()
        {
            return InjectionUtils.ToSingleWithAllInterfaces<T>(Container);
        }

        /// <summary>
        /// Despite the method's name, the contract bound is GameObject. FromGameObject creates a
        /// new empty GameObject named containerName. AsTransient means each injection into T
        /// creates another one, and WhenInjectedInto keeps it private to T. For example,
        /// ObstacleObject.Pool receives an object named "ObstacleObjects".
        /// </summary>
        private void BindEmptyTransform<T>(string containerName)
        {
            Container.Bind<GameObject>().FromGameObject().WithGameObjectName(containerName).AsTransient()
                .WhenInjectedInto<T>();
        }

        /// <summary>
        /// Forwards the type and prefab to InjectionUtils with this Container. The new modifier
        /// hides any inherited member of the same name, so calls inside this class reach this
        /// version.
        /// </summary>
        private new void ToSinglePrefab<T>(Object prefab)
        {
            InjectionUtils.ToSinglePrefab<T>(Container, prefab);
        }

        /// <summary>
        /// Forwards the view type and prefab to InjectionUtils to register a prefab-backed factory
        /// on this Container.
        /// </summary>
        private void FactoryFromPrefab<T>(Object prefab)
        {
            InjectionUtils.FactoryFromPrefab<T>(Container, prefab);
        }
    }
}
