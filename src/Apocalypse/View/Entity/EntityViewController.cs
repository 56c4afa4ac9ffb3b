/*
 * Creates scene views for world entities as they are added to the world's observable collections,
 * and removes some of those views when their entity dies. Initialize subscribes one handler per
 * collection. Each handler takes a view from a factory or the pool, parents it under the matching
 * child of the root view, positions and initializes it, and for units adds it to the root's
 * UnitList. Every subscription, including those made per entity, goes into one CompositeDisposable
 * that Dispose releases.
 */
using System;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Signals;
using Apocalypse.Utils;
using UniRx;
using UniRx.Triggers;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.Entity
{
    public class EntityViewController : IInitializable, IDisposable
    {
        /// <summary>
        /// Robot unit views come from this pool and are handed back to it, instead of being
        /// destroyed.
        /// </summary>
        private readonly EntityViewPool _entityViewPool;
        private readonly Factory<CoreView> _coreUnitFactory;
        /// <summary>
        /// Holds both the collection subscriptions and the per-entity ones, so per-entity
        /// subscriptions live until Dispose rather than until their entity dies.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly Factory<ResourcePlaceView> _resourceFactory;
        private readonly Factory<ResourceGeneratorView> _resourceSupplyFactory;
        private readonly EntityRootView _rootView;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly Factory<HumanUnitView> _unitViewFactory;
        private readonly Factory<DroneUnitView> _droneViewFactory;
        private readonly Factory<ActivatableMechanismView> _activatableMechanismViewFactory;
        private readonly Factory<WarnSignView> _warnSignFactory;
        private readonly Factory<CropContainerView> _cropContainerFactory;
        private readonly Factory<ActivatorContainerView> _activatorContainerFactory;
        private readonly ExecutiveEntitySelectedSignal.Trigger _executiveEntitySelectedSignal;
        private readonly World _world;
        private readonly GameTime _gameTime;

        [Inject]
        public EntityViewController(
            World world,
            EntityRootView rootView,
            PlayerUnitManager playerUnitManager,
            EntityViewPool entityViewPool,
            ExecutiveEntitySelectedSignal.Trigger executiveEntitySelectedSignal,
            Factory<HumanUnitView> unitViewFactory,
            Factory<DroneUnitView> droneViewFactory,
            Factory<CoreView> coreUnitFactory,
            Factory<WarnSignView> warnSignFactory,
            Factory<ResourcePlaceView> resourceFactory,
            Factory<ResourceGeneratorView> resourceSupplyFactory,
            Factory<CropContainerView> cropContainerFactory,
            Factory<ActivatorContainerView> activatorContainerFactory,
            Factory<ActivatableMechanismView> activatableMechanismViewFactory,
            GameTime gameTime
        )
        {
            _world = world;
            _rootView = rootView;
            _playerUnitManager = playerUnitManager;
            _entityViewPool = entityViewPool;
            _unitViewFactory = unitViewFactory;
            _droneViewFactory = droneViewFactory;
            _coreUnitFactory = coreUnitFactory;
            _warnSignFactory = warnSignFactory;
            _resourceFactory = resourceFactory;
            _resourceSupplyFactory = resourceSupplyFactory;
            _cropContainerFactory = cropContainerFactory;
            _executiveEntitySelectedSignal = executiveEntitySelectedSignal;
            _activatableMechanismViewFactory = activatableMechanismViewFactory;
            _gameTime = gameTime;
            _activatorContainerFactory = activatorContainerFactory;
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        public void Initialize()
        {
            // ObserveAdd reports only additions made after this subscription, so entities already
            // in a collection when Initialize runs get no view from these handlers.
            _world.RobotUnits.ObserveAdd()
                .ProfiledSubscribe(x => OnAddRobotUnit(x.Value), "EntityViewController.AddRobot")
                .AddTo(_disposables);

            _world.HumanUnits.ObserveAdd()
                .ProfiledSubscribe(x => OnAddPlayerUnit(x.Value), "EntityViewController.AddHuman")
                .AddTo(_disposables);

            _world.WarnSigns.ObserveAdd()
                .ProfiledSubscribe(x => OnAddWarnSign(x.Value), "EntityViewController.AddWarnSign")
                .AddTo(_disposables);

            _world.CropContainers.ObserveAdd()
                .ProfiledSubscribe(x => OnAddCropContainer(x.Value), "EntityViewController.AddCropContainer")
                .AddTo(_disposables);

            _world.ActivatorContainers.ObserveAdd()
                .ProfiledSubscribe(x => OnAddActivatorContainer(x.Value), "EntityViewController.AddActivatorContainer")
                .AddTo(_disposables);

            _world.AllResourcePlaces.ObserveAdd()
                .ProfiledSubscribe(x => OnAddResource(x.Value), "EntityViewController.AddResourcePlace")
                .AddTo(_disposables);

            _world.ResourceSupplies.ObserveAdd()
                .ProfiledSubscribe(x => OnAddResourceSupply(x.Value), "EntityViewController.AddResourceSupply")
                .AddTo(_disposables);

            _world.CoreUnits.ObserveAdd()
                .ProfiledSubscribe(x => OnAddCoreUnit(x.Value), "EntityViewController.AddCoreUnit")
                .AddTo(_disposables);

            _world.DroneUnits.ObserveAdd()
                .ProfiledSubscribe(x => OnAddDroneUnit(x.Value), "EntityViewController.AddDrone")
                .AddTo(_disposables);

            _world.ActivatableMechanisms.ObserveAdd()
                .ProfiledSubscribe(x => OnAddActivatableMechanism(x.Value), "EntityViewController.AddActivatableMechanisms")
                .AddTo(_disposables);
        }

        private void OnAddRobotUnit(RobotUnit robotUnit)
        {
            var view = _entityViewPool.GetObject(robotUnit);
            view.transform.SetParent(_rootView.RobotUnits.transform);
            _rootView.UnitList.Add(view);

            // When IsAlive turns false, the view is returned to the pool rather than destroyed.
            robotUnit.IsAlive
                .Where(x => !x)
                .ProfiledSubscribe(
                    (_) => _entityViewPool.FreeObject(view),
                    "EntityViewController.FreeRobot"
                ).AddTo(_disposables);

            // A non-functional robot is killed once it comes to rest. Each late-update tick is
            // delayed by three seconds, and the first tick with a velocity magnitude below 0.1
            // sets IsAlive to false, which frees the view through the subscription above. For
            // example, a robot disabled while moving at speed 2 stays alive until it slows below
            // 0.1, and never for less than three seconds after being disabled.
            robotUnit.IsFunctional
                .Where(x => !x)
                .ProfiledSubscribe(_ =>
                {
                    Observable
                        .EveryLateUpdate()
                        .Delay(TimeSpan.FromSeconds(3))
                        .Where(x => robotUnit.GetActualVelocity(_gameTime.Tick).magnitude < 0.1f)
                        .First()
                        .ProfiledSubscribe(x =>
                        {
                            robotUnit.IsAlive.Value = false;
                        }, "EntityViewController.KillRobot")
                        .AddTo(_disposables);
                }, "EntityViewController.Robot.IsFunctional").AddTo(_disposables);
        }

        private void OnAddPlayerUnit(HumanUnit humanUnit)
        {
            // Human views are created fresh from the factory rather than pooled, and are destroyed
            // outright on death.
            var view = _unitViewFactory.Create();
            view.transform.SetParent(_rootView.HumanUnits.transform);
            // The collider object is reparented under the shared UnitColliders root, separate from
            // the view's own hierarchy.
            view.GetCollider().transform.SetParent(_rootView.UnitColliders.transform);
            _rootView.UnitList.Add(view);

            InitUnitView(humanUnit, view);

            humanUnit.IsAlive
                .Where(x => !x)
                .ProfiledSubscribe(_ => UnityEngine.Object.Destroy(view.gameObject), "EntityViewController.HumanIsAlive")
                .AddTo(_disposables);

            // Picks the first human view in the root's list whose unit is still functional and
            // belongs to the local player, and fires the selection signal for that unit. If no
            // unit qualifies, no signal fires.
            Action selectEntityOnUnitNonFunctional = () =>
            {
                var nextUnit = _rootView
                    .GetViewList<HumanUnitView>()
                    .Select(x => x.Entity)
                    .FirstOrDefault(x => x.IsFunctional.Value && _playerUnitManager.IsPlayerEntity(x));
                if (nextUnit != null)
                {
                    _executiveEntitySelectedSignal.Fire(nextUnit);
                }
            };

            // Only a unit whose view is currently activated to execute player orders passes
            // selection on, so losing any other unit does nothing here. The failing unit is itself
            // skipped by the IsFunctional check in the search.
            humanUnit.IsFunctional
                .Where(x => !x && view.IsActivatedToExecutePlayerOrder)
                .ProfiledSubscribe(_ => selectEntityOnUnitNonFunctional(), "EntityViewController.SelectActiveUnit")
                .AddTo(_disposables);
        }

        private void OnAddWarnSign(WarnSign entity)
        {
            var view = _warnSignFactory.Create();
            view.transform.SetParent(_rootView.WarnSigns.transform);
            // Sets the local position, so the entity's position is taken relative to the WarnSigns
            // root; crop and activator containers follow the same pattern.
            view.transform.localPosition = entity.Position.Value.ToVector3();
            view.Init(entity);
        }

        private void OnAddCropContainer(CropContainer entity)
        {
            var view = _cropContainerFactory.Create();
            view.transform.SetParent(_rootView.CropContainers.transform);
            view.transform.localPosition = entity.Position.Value.ToVector3();
            view.Init(entity);
        }

        private void OnAddActivatorContainer(ActivatorContainer entity)
        {
            var view = _activatorContainerFactory.Create();
            view.transform.SetParent(_rootView.ActivatorContainers.transform);
            view.transform.localPosition = entity.Position.Value.ToVector3();
            view.Init(entity);
        }

        private void OnAddResource(IHaveResources entity)
        {
            // Entries that are not a ResourcePlace get no view.
            if (entity is ResourcePlace)
            {
                var view = _resourceFactory.Create();
                view.transform.SetParent(_rootView.Resources.transform);
                view.transform.localPosition = entity.Position.Value.ToVector3();
                view.Init((ResourcePlace)entity);
            }
        }

        private void OnAddResourceSupply(ResourceGenerator entity)
        {
            var view = _resourceSupplyFactory.Create();
            view.transform.SetParent(_rootView.ResourceSupplies.transform);
            view.transform.localPosition = entity.Position.Value.ToVector3();
            view.Init(entity);
            // Apart from robots and humans, resource supplies are the only views this controller
            // removes when their entity dies.
            entity.IsAlive
                .Where(x => !x)
                .ProfiledSubscribe(_ => UnityEngine.Object.Destroy(view.gameObject), "EntityViewController.ResourceSupply remove")
                .AddTo(_disposables);
        }

        private void OnAddCoreUnit(CoreUnit entity)
        {
            // Parented and initialized like the other views, then added to UnitList so it is
            // tracked with the unit views.
            var coreUnitView = _coreUnitFactory.Create();
            coreUnitView.transform.SetParent(_rootView.CoreUnits.transform);
            coreUnitView.Init(entity);
            _rootView.UnitList.Add(coreUnitView);
        }

        private void OnAddDroneUnit(RobotUnit entity)
        {
            var droneUnitView = _droneViewFactory.Create();
            droneUnitView.transform.SetParent(_rootView.DroneUnits.transform);
            // Drones get a world position, unlike signs and containers, which set localPosition
            // under their root.
            droneUnitView.transform.position = entity.Position.Value.ToVector3();
            droneUnitView.GetCollider().transform.SetParent(_rootView.UnitColliders.transform);
            InitUnitView(entity, droneUnitView);
            _rootView.UnitList.Add(droneUnitView);
        }

        private void OnAddActivatableMechanism(ActivatableMechanism entity)
        {
            var view = _activatableMechanismViewFactory.Create();
            view.transform.SetParent(_rootView.ActivatableMechanisms.transform);
            view.transform.position = entity.Position.Value.ToVector3();
            view.Init(entity);
        }

        /// <summary>
        /// Because the unit and the view share T, constrained to Unit, the compiler checks that the
        /// view's unit type matches the entity passed in.
        /// </summary>
        private static void InitUnitView<T>(T unit, BaseUnitView<T> view) where T : Unit
        {
            view.Init(unit);
        }
    }
}
