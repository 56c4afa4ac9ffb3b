/*
 * Creates game entities and wires them into the shared services. Units are registered with the
 * behavior and alliance managers and added to the matching World collection. Activatable
 * mechanisms go to the alliance manager only, while signs, containers and resource places are only
 * added to World. Robots and mechanisms take numbers from one shared counter, and robots join
 * World only after their appear delay in game minutes. Removal of robots, drones and mechanisms is
 * driven by subscriptions on their alive or functional flags, all held in one CompositeDisposable
 * that Dispose releases.
 */
using System;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using UniRx;
using Zenject;
using EntityConstructionParams = Apocalypse.Model.Entity.ConstructionParams.EntityConstructionParams;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Services.Entity
{
  public class EntityManager : IDisposable
  {
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    private readonly DronePosessionManager _dronePosessionManager;
    private readonly NavigationSettings _navigationSettings;
    private readonly PlayerUnitManager _playerUnitManager;
    private readonly GameSessionData _sessionData;
    private readonly ArmorRepository _tempArmorRepository;
    private readonly GameTime _time;
    private readonly UnitAlianceManager _unitAlianceManager;
    private readonly UnitBehaviorManager _unitBehaviorManager;
    private readonly World _world;
    private readonly GameTime _gameTime;
    /// <summary>
    /// Shared by robot InstanceIds and mechanism names; both increment it, so numbers are unique
    /// across the two kinds but not consecutive within one.
    /// </summary>
    private int _index;

    [Inject]
    public EntityManager(World world, UnitBehaviorManager unitBehaviorManager, GameSessionData sessionData,
      DronePosessionManager dronePosessionManager
      , UnitAlianceManager unitAlianceManager, NavigationSettings navigationSettings, PlayerUnitManager playerUnitManager, ArmorRepository tempArmorRepository,
      GameTime gameTime)
    {
      _world = world;
      _unitBehaviorManager = unitBehaviorManager;
      _sessionData = sessionData;
      _unitAlianceManager = unitAlianceManager;
      // _time comes from the world while _gameTime is injected; appear delays use _time, and
      // mechanisms take their tick from _gameTime.
      _time = world.GameTime;
      _navigationSettings = navigationSettings;
      _playerUnitManager = playerUnitManager;
      _tempArmorRepository = tempArmorRepository;
      _gameTime = gameTime;
      _dronePosessionManager = dronePosessionManager;
    }

    public void Dispose()
    {
      _disposables.Dispose();
    }

    public void InstantiateRobotWithDelay(
      RobotUnit entity, WorldPosition position, Action<RobotUnit> callback,
      Aliance aliance = Aliance.SimpleEnemyRobot)
    {
      var robot = new RobotUnit(entity) {Position = {Value = position}};
      // Pre-increment, so the first robot gets "1".
      robot.InstanceId = (++_index).ToString();
      // Subscribed before the robot appears and kept in _disposables until Dispose; RemoveRobot
      // unregisters behavior and then removes the robot from World.
      robot.IsAlive.Where(x => !x).ProfiledSubscribe(_ => { RemoveRobot(robot); }, "EntityManager.RemoveRobot")
        .AddTo(_disposables);

      // Behavior and alliance registration happen at once, before the robot is in
      // World.RobotUnits.
      _unitBehaviorManager.RegisterUnit(robot);
      _unitAlianceManager.RegisterEntity(robot, aliance);

      var minutes = _time.TotalMinutes.Value;
      // Example: at minute 100 with AppearDelayTime 15, First takes the first TotalMinutes value
      // of at least 115, then the robot is added to World and the callback runs once.
      _time.TotalMinutes.First(x => x >= minutes + entity.AppearDelayTime).ProfiledSubscribe(x =>
      {
        _world.RobotUnits.Add(robot);
        callback(robot);
      }, "EntityManager.RobotAppear").AddTo(_disposables);
    }

    private bool RemoveRobot(RobotUnit entity)
    {
      _unitBehaviorManager.Unregister(entity);
      // Returns whether the robot was in World.RobotUnits.
      return _world.RobotUnits.Remove(entity);
    }

    /// <summary>
    /// Get all units (robots or humans) that located in selected tile.
    /// </summary>
    /// <param name="tilePosition"></param>
    /// <returns>Collection of units in selected tile.</returns>
    public System.Collections.Generic.IEnumerable<Unit> GetUnitsInTile(TileCoordinates tilePosition)
    {
      // Unit positions are converted to integer tiles before comparing. Humans are listed before
      // robots, and no other World collection is scanned. An empty list comes back when nothing
      // matches.
      var result = new System.Collections.Generic.List<Unit>();
      var tile = tilePosition.ToIntVector2();
      for (var i = 0; i < _world.HumanUnits.Count; i++)
      {
        var unit = _world.HumanUnits[i];
        if (unit.Position.Value.ToIntVector2() == tile)
        {
          result.Add(unit);
        }
      }

      for (var i = 0; i < _world.RobotUnits.Count; i++)
      {
        var unit = _world.RobotUnits[i];
        if (unit.Position.Value.ToIntVector2() == tile)
        {
          result.Add(unit);
        }
      }

      return result;
    }

    public bool CreateUnit(HumanUnit unit, Aliance aliance)
    {
      _unitBehaviorManager.RegisterUnit(unit);
      _unitAlianceManager.RegisterEntity(unit, aliance);
      _world.HumanUnits.Add(unit);
      // Always returns true.
      return true;
    }

    public void CreateCoreUnit(CoreUnit coreUnit, Aliance aliance)
    {
      _unitAlianceManager.RegisterEntity(coreUnit, aliance);
      _unitBehaviorManager.RegisterUnit(coreUnit);
      _world.CoreUnits.Add(coreUnit);

      // A core also counts as a resource place, so it is added to both lists.
      _world.AllResourcePlaces.Add(coreUnit);
    }

    public void CreateDroneUnit(RobotUnit droneUnit, Unit owner, Action<RobotUnit> onDestroyed)
    {
      // The drone inherits its owner's alliance and PvP player id, and counts as ours when that id
      // equals the session's PlayerId.
      var aliance = _unitAlianceManager.GetAliance(owner);

      var ownerPlayerId = _playerUnitManager.GetPvpPlayer(owner);

      var isMyUnit = _sessionData.PlayerId == ownerPlayerId;

      droneUnit.InstanceId = "Drone of " + owner.InstanceId;

      _playerUnitManager.RegisterPlayerUnit(droneUnit, isMyUnit, ownerPlayerId);
      _dronePosessionManager.RegisterDrone(droneUnit, owner);
      _unitAlianceManager.RegisterEntity(droneUnit, aliance);
      _unitBehaviorManager.RegisterUnit(droneUnit);
      _world.DroneUnits.Add(droneUnit);
      // onDestroyed runs first, while the drone is still in World.DroneUnits and the possession
      // map; only then is it removed from both.
      droneUnit.IsFunctional.Where(x => !x).ProfiledSubscribe(_ =>
        {
          onDestroyed(droneUnit);
          _world.DroneUnits.Remove(droneUnit);

          _dronePosessionManager.Remove(droneUnit);
        }, 
        "EntityManager.RemoveDrone").AddTo(_disposables);
    }

    public void CreateWarnSign(TileCoordinates position, string text)
    {
      _world.WarnSigns.Add(new WarnSign(position.ToWorldPosition(), text, _navigationSettings));
    }

    public void CreateCropContainer(TileCoordinates position, IConfigurabeModelContract content, string text)
    {
      _world.CropContainers.Add(
        new CropContainer(position.ToWorldPosition(), content, text, _navigationSettings));
    }

    public void CreateContainerToActivate(TileCoordinates pos, int appearDelay, float visibleRange, string id)
    {
      _world.ActivatorContainers.Add(
        new ActivatorContainer(pos.ToWorldPosition(), id, appearDelay, visibleRange, _navigationSettings));
    }


    public void CreateResourcePlace(TileCoordinates position, ResourceAmount[] resources)
    {
      _world.AllResourcePlaces.Add(new ResourcePlace(position.ToWorldPosition(), resources, _navigationSettings));
    }

    public void CreateResourceSupply(TileCoordinates position, ResourceAmount[] resources)
    {
      var generator = new ResourceGenerator(position.ToWorldPosition(), resources, _navigationSettings);
      _world.ResourceSupplies.Add(generator);
      // A supply is kept in both ResourceSupplies and AllResourcePlaces.
      _world.AllResourcePlaces.Add(generator);
    }

    public void CreateActivatableMechanism(Unit owner, ActivateTriggers activateTriggers, WorldPosition position, Action onActivate, Action onDeath)
    {
      // Built with the Armor_Zero armor, a fresh NavigationSettings rather than the injected one,
      // and the injected game tick.
      var mechanism = new ActivatableMechanism(activateTriggers, onActivate, _gameTime.Tick, new EntityConstructionParams(_tempArmorRepository.GetById("Armor_Zero"), 1, position, new NavigationSettings()));
      _index++;
      // Takes its number from the shared counter, e.g. "ActivatableMechanism 7 of " followed by
      // the owner's InstanceId.
      mechanism.InstanceId = "ActivatableMechanism " + _index + " of " + owner.InstanceId;
      mechanism.HasManualVisibility = true;
      var aliance = _unitAlianceManager.GetAliance(owner);
      // With alliance visibility on, the mechanism is visible when the owner's alliance is
      // SimpleFriendlyHuman; otherwise it is visible when PlayerUnitManager reports the owner as a
      // player entity.
      mechanism.IsVisibleForLocalPlayer.Value = _sessionData.IsToShowAlianceVisibleArea
        ? aliance == Aliance.SimpleFriendlyHuman
        : _playerUnitManager.IsPlayerEntity(owner);
      _unitAlianceManager.RegisterEntity(mechanism, aliance);
      _world.ActivatableMechanisms.Add(mechanism);
      mechanism.IsAlive.Where(x => !x).ProfiledSubscribe(x =>
      {
        // onDeath fires only if the mechanism dies without having been activated; it is removed
        // from World either way.
        if (mechanism.ActivatedState != ActivatableMechanismState.IsActivated)
        {
          onDeath();
        }
        _world.ActivatableMechanisms.Remove(mechanism);
      }, "EntityManager.RemoveActivatableMechanism").AddTo(_disposables);
    }

  }
}
