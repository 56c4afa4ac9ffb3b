/*
 * Spawns waves of enemy robots on a rectangular ring of tiles around the player core.
 * ScheduleSpawnStartAt registers a daily callback. At the given hour, that callback asks the
 * difficulty controller for a list of wave powers and schedules one SpawnWave per power at
 * randomly spaced later hours. SpawnWave turns a power into a wave and a robot list, then picks a
 * ring cell that lies off any page or on non-house floor. It places the robots in a square block
 * near that cell. Each robot enters the world after its own delay and is then given an autopilot
 * sequence aimed at the player core.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Common;
using Apocalypse.Services.DayTime;
using Apocalypse.Services.Entity;
using Apocalypse.Services.LevelInit;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Services.Enemy
{
  public class EnemyRobotSpawner : IEnemyRobotSpawner
  {
    #region Settings

    private readonly UnitCommandProcessor _unitCommandProcessor;
    private readonly EnemyDifficultyController _difficultyController;
    private readonly IFactory<Unit, CoreUnit, RobotAutopilotSequence> _enemyAutopilotSystem;
    private readonly EnemyRobotSelector _enemyRobotSelector;
    private readonly EnemyWaveRepository _enemyWaveRepository;
    private readonly EnemyWaveSpawnedSignal.Trigger _enemyWaveSpawnedSignal;
    private readonly EntityManager _entityManager;
    private readonly GameSettings _gameSettings;
    private readonly NavModel _navModel;
    private readonly IRandom _random;
    private readonly TimeScheduler _scheduler;
    private readonly EnemyRobotSpawnSettings _settings;
    /// <summary>
    /// Optional, so it stays null when no debug settings are bound; every use checks it first.
    /// </summary>
    private readonly DebugSettings _debugSettings;
    private readonly World _world;

    #endregion

    [Inject]
    public EnemyRobotSpawner(
      EnemyRobotSpawnSettings settings,
      [InjectOptional] DebugSettings debugSettings,
      TimeScheduler timeScheduler,
      EnemyDifficultyController difficultyController,
      EnemyWaveRepository enemyWaveRepository,
      EnemyRobotSelector enemyRobotSelector,
      World world,
      EntityManager entityManager,
      UnitCommandProcessor unitCommandProcessor,
      RobotAutopilotSequence.Factory enemyAutopilotSystem,
      NavModel navModel, IRandom random,
      EnemyWaveSpawnedSignal.Trigger enemyWaveSpawnedSignal,
      GameSettings gameSettings)
    {
      _settings = settings;
      _debugSettings = debugSettings;
      _scheduler = timeScheduler;
      _difficultyController = difficultyController;
      _world = world;
      _entityManager = entityManager;
      _unitCommandProcessor = unitCommandProcessor;
      _enemyAutopilotSystem = enemyAutopilotSystem;
      _navModel = navModel;
      _random = random;
      _enemyWaveSpawnedSignal = enemyWaveSpawnedSignal;
      _gameSettings = gameSettings;
      _enemyRobotSelector = enemyRobotSelector;
      _enemyWaveRepository = enemyWaveRepository;
    }

    public void ScheduleSpawnStartAt(int hour)
    {
      // The hour is passed on as the base to which the wave delays are added.
      _scheduler.ScheduleEveryDayAt(hour, () => StartSpawningCalculation(hour));
    }

    public void SpawnWave(float wavePower)
    {
      // The wave is chosen by power, and the selector then expands it into the concrete robot list
      // for that same power.
      var wave = _enemyWaveRepository.GetForPowerPoints(wavePower);
      var robotsToSpawn = _enemyRobotSelector.MakeEnemyList(wave, wavePower);

      var center = _world.GetPlayerCore().Position.Value.ToIntVector2();

      // The ring lies DistanceFromPlayerArea tiles outside the view on each side; e.g. a 20x12
      // view with distance (3,2) gives rowCells 26, columnCells 16 and 84 perimeter indices.
      var rowCells = _gameSettings.ViewWidth + (2 * _settings.DistanceFromPlayerArea.X);
      var columnCells = _gameSettings.ViewHeight + (2 * _settings.DistanceFromPlayerArea.Y);
      var perimeterCells = 2 * (rowCells + columnCells);
      // Starts with every ring index; the loop drops indices that land on an existing page with no
      // tile data or on a house floor.
      var availablePositions = Enumerable.Range(0, perimeterCells).ToList();

      for (var index = 0; index < perimeterCells; index++)
      {
        var position = GetTilePosition(index, rowCells, columnCells, center).ToIntVector2();
        // Cells outside any page stay candidates.
        if (!_world.Level.PageExists(position)) continue;

        var tile = _world.Level.GetTileAbsolute(position);
        // Cells with tile data and a non-house floor stay; a null Data or a house floor drops the
        // index.
        if (tile.Data != null && !tile.Data.Floor.IsHouseFloor()) continue;

        // Remove deletes by value, and the values are unique, so exactly this index goes.
        availablePositions.Remove(index);
      }

      // If every cell was dropped, the whole ring is used again so the random pick never works on
      // an empty list.
      var availablePositionsInOutSide = availablePositions.Count > 0
        ? availablePositions
        : Enumerable.Range(0, perimeterCells).ToList();

      var spawnIndex = availablePositionsInOutSide[_random.Range(0, availablePositionsInOutSide.Count)];
      TileCoordinates spawnPosition;
      // Enabled debug settings override the chosen cell; the random index is still drawn.
      if (_debugSettings != null && _debugSettings.IsDebugSettingsEnabled)
        spawnPosition = new TileCoordinates(_debugSettings.GetBotSpawnPosition());
      else
        spawnPosition = GetTilePosition(spawnIndex, rowCells, columnCells, center);
      // The signal gets the chosen tile as a world position, not the clamped robot positions.
      InstantiateEnemies(robotsToSpawn, spawnPosition);
      var position1 = spawnPosition.ToWorldPosition();
      _enemyWaveSpawnedSignal.Fire(wave, position1);
    }

    private void StartSpawningCalculation(int startHour)
    {
      var currentHour = startHour;
      var wavePowers = _difficultyController.GetWavePowers();
      for (var i = 0; i < wavePowers.Length; i++)
      {
        var delay = _random.Range(_settings.WaveMinMaxDelay.X, _settings.WaveMinMaxDelay.Y);

        // Offsets grow with the wave number and accumulate: a start of 20 with every delay 2 gives
        // 22, 26 and 32, scheduled at hours 22, 2 and 8 after the modulo.
        currentHour += (i + 1) * delay;

        // Held in a per-iteration local so each scheduled closure keeps its own power.
        var wavePower = wavePowers[i];
        _scheduler.ScheduleAt(currentHour % 24, () =>
        {
          // A positive DebugWavesMultiplier spawns that many copies of the wave and moves the main
          // camera to height 20, pitched 90 degrees to look straight down.
          if (_settings.DebugWavesMultiplier > 0)
          {
            for (var j = 0; j < _settings.DebugWavesMultiplier; j++)
              SpawnWave(wavePower);
            UnityEngine.Camera.main.transform.position = new UnityEngine.Vector3(
              UnityEngine.Camera.main.transform.position.x, 20, UnityEngine.Camera.main.transform.position.z);
            UnityEngine.Camera.main.transform.rotation = UnityEngine.Quaternion.Euler(90, 0, 0);
          }
          else
          {
            SpawnWave(wavePower);
          }
        });
      }
    }

    /// <summary>
    /// Maps a ring index to a tile, using local coordinates measured from the rectangle's low
    /// corner and then shifted so the rectangle is centred on center; the first 2*rowCells indices
    /// fall on the horizontal rows, the rest on the vertical columns.
    /// </summary>
    private static TileCoordinates GetTilePosition(int index, int rowCells, int columnCells, IntVector2 center)
    {
      // left to right, top to bottom
      if (index < rowCells * 2)
      {
        // Indices 0..rowCells give x 0..rowCells on the y = columnCells row; indices
        // rowCells+1..2*rowCells-1 give x 1..rowCells-1 on the y = 0 row.
        var x = index < rowCells + 1 ? index : index - rowCells;
        var y = index < rowCells + 1 ? columnCells : 0;
        // Example: rowCells 4, columnCells 2, center (10,10), index 0 gives x 0, y 2 and tile
        // (8,11).
        return new TileCoordinates(center.X + x - (rowCells / 2), center.Y + y - (columnCells / 2));
      }

      // Of the remaining indices, the first columnCells give y 0..columnCells-1 at x = rowCells,
      // and the next columnCells give the same y values at x = 0.
      index -= rowCells * 2;
      var columnX = index < columnCells ? rowCells : 0;
      var columnY = index < columnCells ? index : index - columnCells;
      return new TileCoordinates(center.X + columnX - (rowCells / 2), center.Y + columnY - (columnCells / 2));
    }

    private void InstantiateEnemies(IList<RobotUnit> enemyList, TileCoordinates coordinates)
    {
      // One position is produced per robot, matched to the list by index.
      var initialPositions = CalculateEnemyCoordinates(enemyList.Count, coordinates);

      for (var i = 0; i < enemyList.Count; i++)
      {
        var unit = enemyList[i];
        var position = initialPositions[i];

        void Callback(RobotUnit x)
        {
          // The player core is looked up when the robot appears, not when the wave is spawned.
          var sequence = _enemyAutopilotSystem.Create(x, _world.GetPlayerCore());
          _unitCommandProcessor.AddTeamAction(new SingleUnitInTeamAction(sequence));
        }

        // The robot is registered now but joins the world and receives its autopilot only after
        // its appear delay.
        _entityManager.InstantiateRobotWithDelay(unit, position, Callback);
      }
    }

    /// <summary>
    /// Lays out enemyCount positions in a square grid of side ceil(sqrt(enemyCount)), starting from
    /// a point clamped away from move blockers, with the Y offset varying fastest.
    /// </summary>
    private List<WorldPosition> CalculateEnemyCoordinates(int enemyCount, TileCoordinates coordinates)
    {
      var clampPosition = _navModel.ClampPosition(
        coordinates.ToWorldPosition(), NavPointFlags.MoveBlocker);
      var rowCount = UnityEngine.Mathf.CeilToInt(UnityEngine.Mathf.Sqrt(enemyCount));

      // Each axis steps toward the origin: +1 when the clamped coordinate is negative, otherwise
      // -1.
      var wx = clampPosition.X < 0 ? 1 : -1;
      var wy = clampPosition.Y < 0 ? 1 : -1;
      var result = new List<WorldPosition>();
      var worldStep = new WorldPosition(wx, wy);
      for (var i = 0; i < rowCount; i++)
      for (var j = 0; j < rowCount; j++)
      {
        // The grid may be only partly filled: 5 enemies give a 3x3 grid with offsets
        // (0,0),(0,1),(0,2),(1,0),(1,1), each multiplied by the step.
        if (enemyCount > 0)
        {
          enemyCount--;
          var position = clampPosition + (new WorldPosition(i * worldStep.X, j * worldStep.Y));
          result.Add(position);
        }
      }

      return result;
    }
  }
}
