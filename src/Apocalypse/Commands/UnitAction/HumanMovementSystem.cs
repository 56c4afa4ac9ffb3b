/*
 * Steers one unit toward a destination one frame at a time, using checkpoints from the navigation
 * system. SetDestination clamps the target, computes the first checkpoint and decides whether the
 * target counts as unreachable. The rotation methods, MoveUnit and IsReachedDestination then work
 * against that destination. MoveUnit steps toward a cached checkpoint, which GetNextCheckpoint
 * recomputes only when needed. It also records the grid cells the unit leaves in a bounded queue,
 * which is handed to the navigation system on each recompute. Stop disposes a held pathfinding
 * task and clears the moving flag.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.Navigation.Core;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Setup.Settings;
using UniRx;
using UnityEngine;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Commands.UnitAction
{
    public class HumanMovementSystem
    {
        private readonly bool _isDebugMode;
        private readonly Unit _unit;
        private readonly NavigationSystem _navSystem;
        private readonly NavigationTools _tools;
        private readonly NavigationSettings _settings;
        private readonly CompositeDisposable _disposables;
        /// <summary>
        /// Grid cells the unit has left, oldest first. MoveUnit caps it at
        /// PFUnitRemembersLastPositionsCount and trims it when the unit is pushed off its path.
        /// </summary>
        private readonly Queue<GridPos> _lastPositionsOnGrid;
        private readonly NavModel _navModel;
        private readonly GameSettings _gameSettings;
        /// <summary>
        /// Set by SetDestination when the weight of the unit's cell toward the destination reaches
        /// the obstacle threshold.
        /// </summary>
        public bool IsCannotReachTarget { get; private set; }

        public ReactiveProperty<bool> IsPathfindingComplete { get; private set; }
        private IDisposable _pathfindingTask;
        /// <summary>
        /// Where MoveUnit last put the unit. It is null until the first move, so IsMovedFromPath is
        /// false before then.
        /// </summary>
        private WorldPosition? _lastPositionOnPath;
        private WorldPosition _destination;
        /// <summary>
        /// Weight of the checkpoint cell when it was chosen; a different current weight forces a
        /// new checkpoint.
        /// </summary>
        private float _weightOfNextCheckpoint;
        private WorldPosition _nextCheckpoint;
        private GridPos _nextCheckpointOnGrid;

        [Inject]
        public HumanMovementSystem(
            Unit unit,
            NavigationSystem navSystem,
            NavigationTools tools,
            NavigationSettings settings,
            NavModel navModel,
            GameSettings gameSettings)
        {
            _unit = unit;
            _navSystem = navSystem;
            _tools = tools;
            _settings = settings;
            _navModel = navModel;
            _gameSettings = gameSettings;
            // The capacity is only an initial size; the cap itself is enforced in MoveUnit.
            _lastPositionsOnGrid = new Queue<GridPos>(_settings.PFUnitRemembersLastPositionsCount);
            _disposables = new CompositeDisposable();
            if (Application.isEditor)
            {
                // In the editor the queue object itself is stored for the debug view, so later
                // changes are visible there without copying.
                Apocalypse.View.Entity.DebugData.UnitLastPositionsOnGrid[unit] = _lastPositionsOnGrid;
            }
        }

        public void Stop()
        {
            if (_pathfindingTask != null)
            {
                _pathfindingTask.Dispose();
                _pathfindingTask = null;
            }
            _disposables.Dispose();
            _unit.IsMoving.Value = false;
        }

        public WorldPosition SetDestination(WorldPosition destination, NavPointFlags movementFlags)
        {
            // Clamping first means the checkpoint, the reachability check and the returned value
            // all use the same clamped point.
            _destination = _tools.ClampPosition(destination);
            // Refreshes the checkpoint if any of GetNextCheckpoint's update conditions hold for
            // the new destination.
            MarkPathOnGrid();
            CheckUnitCanReachTarget();
            return _destination;
        }

        public bool IsUnitRequiresRotationToPath()
        {
            var next = GetNextCheckpoint();
            return !_unit.IsRotatedTowards(next);
        }

        public void RotateUnitToPath(float deltaTime)
        {
            var next = GetNextCheckpoint();
            _unit.RotateTowardsView(next, deltaTime);
        }

        public void MoveUnit(float deltaTime)
        {
            if (Apocalypse.View.Entity.DebugData.SelectedUnitId == _unit.InstanceId)
                Debug.LogError($"move unit started");
            // If something other than this system moved the unit more than 0.005 since its last
            // step, up to PFClearLastPositionsOnPushCount of the oldest remembered cells are
            // dropped. The loop stops early when the queue runs out.
            bool isMovedFromPath = IsMovedFromPath();
            if (isMovedFromPath)
            {
                for (int i = 0; i < _settings.PFClearLastPositionsOnPushCount; i++)
                {
                    if (_lastPositionsOnGrid.Count == 0)
                        break;
                    _lastPositionsOnGrid.Dequeue();
                }
            }
            
            var nextCheckpoint = GetNextCheckpoint();
            // The step length is speed times deltaTime, computed in Fixed2X6 or in float depending
            // on the game setting. Both helpers stop on the checkpoint rather than passing it.
            var nextPosition = _gameSettings.UseFixedPointPositionCalculation
                ? GetNextPositionFixedPoint(_unit.Position.Value, nextCheckpoint,
                    new Fixed2X6(Fixed4X4.ToFloat(_unit.MovementSpeed.Value)) * new Fixed2X6(deltaTime))
                : GetNextPosition(_unit.Position.Value, nextCheckpoint,
                    Fixed4X4.ToFloat(_unit.MovementSpeed.Value) * deltaTime);
            _unit.IsMoving.Value = true;
            // Read before MoveTo, so the cell the unit is leaving is what gets remembered, not the
            // cell it enters.
            var lastPosition = GetPositionOnGrid();
            if(_isDebugMode && Apocalypse.View.Entity.DebugData.SelectedUnitId == _unit.InstanceId)
                Debug.LogError($"was: {lastPosition}");
            
            _unit.MoveTo(nextPosition, _tools, _navModel);
            // Stores the requested position. If MoveTo places the unit elsewhere, the next call
            // counts as being moved off the path.
            _lastPositionOnPath = nextPosition;
            var newPosition = _tools.WorldPositionToGridPos(nextPosition);
            if(_isDebugMode && Apocalypse.View.Entity.DebugData.SelectedUnitId == _unit.InstanceId)
                Debug.LogError($"new: {newPosition}");
            if (lastPosition != newPosition)
            {
                // Drops the oldest cell when the queue is full, so it never holds more than the
                // configured count. A move that stays within one cell records nothing.
                if (_lastPositionsOnGrid.Count >= _settings.PFUnitRemembersLastPositionsCount)
                    _lastPositionsOnGrid.Dequeue();
                _lastPositionsOnGrid.Enqueue(lastPosition);
                if(_isDebugMode && Apocalypse.View.Entity.DebugData.SelectedUnitId == _unit.InstanceId)
                    Debug.LogError($"update last pos: {lastPosition}");
            }
            
        }
        
        private bool IsMovedFromPath()
        {
            // Example: with last path position (2,2) and the unit now at (2,2.01), the distance
            // 0.01 exceeds 0.005, so it counts as pushed.
            return _lastPositionOnPath != null && WorldPosition.Distance(_lastPositionOnPath.Value, _unit.Position.Value) > 0.005f;
        }

        private GridPos GetPositionOnGrid()
        {
            return _tools.WorldPositionToGridPos(_unit.Position.Value);
        }

        public bool IsReachedDestination()
        {
            var distance = WorldPosition.Distance(_unit.Position.Value, _destination);
            // Measured against the clamped destination, so a target outside the clamp range can
            // still be reached.
            return distance <= _settings.PFUnitReachTargetDistance;
        }

        private void MarkPathOnGrid()
        {
            GetNextCheckpoint();
        }
        
        private WorldPosition GetNextCheckpoint()
        {
            // A new checkpoint is needed in three cases: the unit was pushed, it stands on the
            // checkpoint's cell, or that cell's weight toward the destination no longer equals the
            // cached weight. The last case covers, for example, a changed destination.
            bool hasToUpdate = IsMovedFromPath() ||
                               GetPositionOnGrid() == _nextCheckpointOnGrid ||
                               _weightOfNextCheckpoint != _navSystem.GetWeightWithoutUnitField(_unit, _destination, _nextCheckpointOnGrid);
            if (hasToUpdate)
            {
                if(Apocalypse.View.Entity.DebugData.SelectedUnitId == _unit.InstanceId)
                    Debug.LogError($"update next checkpoint: {IsMovedFromPath()} // {GetPositionOnGrid() == _nextCheckpointOnGrid} /// " +
                               $"{_weightOfNextCheckpoint != _navSystem.GetWeightWithoutUnitField(_unit, _destination, _nextCheckpointOnGrid)}" +
                               $"( {_weightOfNextCheckpoint} to {_navSystem.GetWeightWithoutUnitField(_unit, _destination, _nextCheckpointOnGrid)})");
                // The remembered cells are passed in along with the unit and destination. The new
                // checkpoint's cell and weight are then cached for the next comparison.
                _nextCheckpoint = _navSystem.GetNextPosition(_unit, _destination, _lastPositionsOnGrid);
                _nextCheckpointOnGrid = _tools.WorldPositionToGridPos(_nextCheckpoint);
                _weightOfNextCheckpoint = _navSystem.GetWeightWithoutUnitField(_unit, _destination, _nextCheckpointOnGrid);
                if (Application.isEditor)
                {
                    Apocalypse.View.Entity.DebugData.UnitNextPositionsOnGrid[_unit] = _nextCheckpoint;
                }
            }
            return _nextCheckpoint;
        }

        private void CheckUnitCanReachTarget()
        {
            var currentTarget = _tools.WorldPositionToGridPos(_unit.Position.Value);
            // Weight of the unit's current cell toward the destination, from
            // GetWeightWithoutUnitField.
            var path = _navSystem.GetWeightWithoutUnitField(_unit, _destination, currentTarget);
            var currentObstacle = _navSystem.GetObstacle(_unit.Position.Value);
            var isOnObstacle = currentObstacle != null && currentObstacle.Active;
            // Example: with ObstacleWeightForHumanUnit at 100, a weight of 150 marks the target
            // unreachable for a unit on open ground. It does not for a unit standing on an active
            // obstacle, whose threshold is 200.
            var weightForHumanUnit = isOnObstacle
                ? path >= _settings.ObstacleWeightForHumanUnit + _settings.ObstacleWeightForHumanUnit
                : path >= _settings.ObstacleWeightForHumanUnit;
            IsCannotReachTarget = weightForHumanUnit;
        }

        private WorldPosition GetNextPosition(WorldPosition position, WorldPosition target, float step)
        {
            var direction = target - position;
            var dis = direction.Magnitude;

            // A unit already on the target stays put, which also avoids dividing by zero.
            if (dis == 0)
            {
                return position;
            }

            // The step is clamped to the remaining distance, so the unit lands on the target
            // instead of overshooting. Example: from (0,0) to (3,4) the distance is 5. A step of 2
            // gives factor 0.4 and moves to (1.2,1.6), while a step of 7 lands on (3,4).
            var nextStep = step < dis ? step : dis;
            var koef = nextStep / dis;
            var fix = direction * koef;
            
            return position + fix;
        }
        
        private WorldPosition GetNextPositionFixedPoint(WorldPosition position, WorldPosition target, Fixed2X6 step)
        {
            var direction = target - position;
            var magnitude = new Fixed2X6(direction.Magnitude);
            // As in GetNextPosition: a unit already at the target stays, with no division by zero.
            if (!(magnitude > new Fixed2X6(0f)))
            {
                return position;
            }
            // Same clamp as GetNextPosition, done in Fixed2X6. Only the final scale factor is
            // converted back to float to multiply the direction.
            var nextStep = step < magnitude ? step : magnitude;
            var koef = nextStep / magnitude;
            var fix = direction * Fixed2X6.ToFloat(koef);
            
            return position + fix;
        }

        /// <summary>
        /// Builds one movement system per unit, passing the same navigation services to each.
        /// </summary>
        public class Factory : IFactory<Unit, HumanMovementSystem>
        {
            private NavigationTools _navigationTools;

            private NavigationSettings _navigationSettings;

            private NavModel _model;

            private GameSettings _gameSettings1;

            private NavigationSystem _navigationSystem;

            public Factory(NavigationTools navigationTools,
                NavigationSettings navigationSettings,
                NavModel model,
                GameSettings gameSettings1,
                NavigationSystem navigationSystem)
            {
                _navigationTools = navigationTools;
                _navigationSettings = navigationSettings;
                _model = model;
                _gameSettings1 = gameSettings1;
                _navigationSystem = navigationSystem;
            }

            public HumanMovementSystem Create(Unit param)
            {
                return new HumanMovementSystem(param, _navigationSystem, _navigationTools, _navigationSettings, _model,
                    _gameSettings1);
            }
        }
    }
}
