/*
 * Steers one unit along a path given by NavigationSystem: GetNextCheckpoint picks the next
 * waypoint and MoveUnit advances the unit toward it by speed times delta time. A queue of grid
 * cells the unit recently left goes to the navigation system with each path query. That queue is
 * trimmed when the unit is displaced, cleared on a timer and cleared when the viewport's world
 * rect changes. If the checkpoint keeps changing too often, the system skips movement for some
 * steps and holds the cached checkpoint for a while. Callers set a destination with SetTravelPath
 * before asking for checkpoints and call Dispose at the end, which also clears the unit's IsMoving
 * flag.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Navigation;
using Apocalypse.Navigation.Core;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using UniRx;
using UnityEngine;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Commands.UnitAction
{
	public class RobotMovementSystem : IDisposable
	{
		readonly Unit _unit;
		readonly NavigationSystem _navSystem;
		readonly NavigationTools _tools;
		readonly NavModel _navModel;
		readonly NavigationSettings _settings;
		readonly CompositeDisposable _disposables;
		/// <summary>
		/// Grid cells the unit recently left, oldest first, capped at
		/// PFUnitRemembersLastPositionsCount.
		/// </summary>
		readonly Queue<GridPos> _lastPositionsOnGrid;

		/// <summary>
		/// Where MoveUnit last put the unit; null until the first move or after the navigation area
		/// changes.
		/// </summary>
		WorldPosition? _lastPositionOnPath;
		WorldPosition _destination;
		WorldPosition _nextCheckpoint;
		GridPos _nextCheckpointOnGrid;
		/// <summary>
		/// Path weight of the checkpoint cell when it was picked; if the weight later differs, the
		/// field has changed and the checkpoint is recomputed.
		/// </summary>
		float _weightOfNextCheckpoint;
		float _monitorCheckpointUpdatesStartTime;
		int _checkpointUpdateCount;
		/// <summary>
		/// Number of MoveUnit calls still to skip after frequent checkpoint changes.
		/// </summary>
		int _freezeSteps;
		float _timeToUpdateCheckpoint;
		bool _isFirstCheckpointFound;
		float _clearLastPositionsTime;
		bool _debug;

		public class Factory : Factory<Unit, RobotMovementSystem>
		{
		}

		[Inject]
		public RobotMovementSystem(Unit unit, NavigationSystem navSystem, NavigationTools tools, NavModel navModel,
								   GameViewport viewport, NavigationSettings settings)
		{
			_unit = unit;
			_navSystem = navSystem;
			_tools = tools;
			_navModel = navModel;
			_settings = settings;

			_lastPositionsOnGrid = new Queue<GridPos>(_settings.PFUnitRemembersLastPositionsCount);
			_disposables = new CompositeDisposable();
			// Any change to the viewport world rect resets the path memory. The subscription is
			// held in _disposables and ends in Dispose.
			viewport.WorldRect.ProfiledSubscribe(x => { OnNavigationAreaUpdated(); },
			                                     "RobotMovementSystem.WorldRect").AddTo(_disposables);

			// Debug
			if (Application.isEditor)
				DebugData.UnitLastPositionsOnGrid[unit] = _lastPositionsOnGrid;
		}

		public void Dispose()
		{
			_disposables.Dispose();

			_unit.IsMoving.Value = false;
		}

		public void SetTravelPath(WorldPosition destination)
		{
			_destination = destination;
			// Makes the next GetNextCheckpoint call query a fresh checkpoint for the new
			// destination.
			_isFirstCheckpointFound = false;
		}

		public bool IsReachedDestination()
		{
			var distance = WorldPosition.Distance(_unit.Position.Value, _destination);
			return distance <= _settings.PFReachTargetDistance;
		}

		public void MoveUnit(float deltaTime, WorldPosition checkpoint)
		{
			if (_freezeSteps > 0)
			{
				_freezeSteps--;
				if (_debug && DebugData.SelectedUnitId == _unit.InstanceId)
					Debug.LogError("EnemyMoveSystem freezed " + _freezeSteps);
				return;
			}

			// _clearLastPositionsTime starts at 0, so the first move clears the queue and
			// schedules the next clear PFEnemyClearLastPositionsTime later.
			if (Time.fixedTime > _clearLastPositionsTime)
			{
				_lastPositionsOnGrid.Clear();
				_clearLastPositionsTime = Time.fixedTime + _settings.PFEnemyClearLastPositionsTime;
			}

			var isMovedFromPath = IsMovedFromPath();
			// The unit is no longer where the last move put it, so drop up to
			// PFClearLastPositionsOnPushCount of the oldest remembered cells, stopping early if
			// the queue empties.
			if (isMovedFromPath)
			{
				for (int i = 0; i < _settings.PFClearLastPositionsOnPushCount; i++)
				{
					if (_lastPositionsOnGrid.Count == 0)
						break;
					_lastPositionsOnGrid.Dequeue();
				}
			}

			var nextWorldPos = GetNextPosition(_unit.Position.Value, checkpoint,
			                                   _unit.MovementSpeed.Value.ToFloat() * deltaTime);
			var currentPosOnGrid = GetPositionOnGrid();
			{
				_unit.IsMoving.Value = true;
				_unit.MoveTo(nextWorldPos, _tools, _navModel);
				if (_debug && DebugData.SelectedUnitId == _unit.InstanceId)
					Debug.LogError("EnemyMoveSystem _unit.MoveTo(nextWorldPos) " + nextWorldPos + " current pos: " +
					               _unit.Position.Value);
				_lastPositionOnPath = nextWorldPos;

				var nextPosOnGrid = _tools.WorldPositionToGridPos(nextWorldPos);

				// Only a change of cell is remembered, and it is the cell being left. The oldest
				// entry is dropped first so the queue never grows past its cap.
				if (currentPosOnGrid != nextPosOnGrid)
				{
					if (_lastPositionsOnGrid.Count >= _settings.PFUnitRemembersLastPositionsCount)
					{
						_lastPositionsOnGrid.Dequeue();
					}

					_lastPositionsOnGrid.Enqueue(currentPosOnGrid);
				}
			}
		}

		public INavObstacle GetObstacleInCheckpoint(WorldPosition checkpoint)
		{
			return _navSystem.GetObstacle(checkpoint);
		}

		public WorldPosition GetNextCheckpoint()
		{
			// During a freeze the cached checkpoint is returned without any navigation query.
			if (Time.fixedTime < _timeToUpdateCheckpoint)
			{
				return _nextCheckpoint;
			}

			var isMovedFromPath = IsMovedFromPath();

			// Recompute when the unit was displaced, on the first call after SetTravelPath, once
			// the unit stands in the checkpoint cell, or when that cell's weight has changed.
			bool requiredUpdateOfCheckpoint = isMovedFromPath ||
			                                  !_isFirstCheckpointFound ||
			                                  (GetPositionOnGrid() == _nextCheckpointOnGrid) ||
			                                  (_weightOfNextCheckpoint !=
			                                   _navSystem.GetWeightWithoutUnitField(_unit, _destination,
			                                                                        _nextCheckpointOnGrid));
			if (_debug && DebugData.SelectedUnitId == _unit.InstanceId)
				Debug.LogError("update next checkpoint: " + isMovedFromPath +
				               " // " + (GetPositionOnGrid() == _nextCheckpointOnGrid) +
				               " GetPositionOnGrid() " + GetPositionOnGrid() + " _nextCheckpointOnGrid: " + _nextCheckpointOnGrid +
				               "  /// " + (_weightOfNextCheckpoint !=
				                          _navSystem.GetWeightWithoutUnitField(_unit, _destination,
				                                                               _nextCheckpointOnGrid)) +
				               "( " + _weightOfNextCheckpoint + " to " +
				               _navSystem.GetWeightWithoutUnitField(_unit, _destination,
				                                                    _nextCheckpointOnGrid) + ")");
			if (requiredUpdateOfCheckpoint)
			{
				var prevCheckpoint = _nextCheckpoint;
				_nextCheckpoint = _navSystem.GetNextPosition(_unit, _destination, _lastPositionsOnGrid);
				// The bookkeeping changes only for a new checkpoint or the first one, so an
				// unchanged result does not count toward the freeze.
				if (!_isFirstCheckpointFound || _nextCheckpoint != prevCheckpoint)
				{
					RegisterCheckpointUpdate(isMovedFromPath);
					_nextCheckpointOnGrid = _tools.WorldPositionToGridPos(_nextCheckpoint);
					_weightOfNextCheckpoint =
						_navSystem.GetWeightWithoutUnitField(_unit, _destination, _nextCheckpointOnGrid);
				}
			}

			_isFirstCheckpointFound = true;

			return _nextCheckpoint;
		}

		public WorldPosition? GetBetterPositionAvoidingObstacles()
		{
			return _navSystem.GetBetterPositionAvoidingObstacles(_unit, _destination, _lastPositionsOnGrid);
		}

		void OnNavigationAreaUpdated()
		{
			_lastPositionOnPath = null;
			_lastPositionsOnGrid.Clear();
		}

		GridPos GetPositionOnGrid()
		{
			return _tools.WorldPositionToGridPos(_unit.Position.Value);
		}

		void RegisterCheckpointUpdate(bool isMovedFromPath)
		{
			// Only changes made after the first checkpoint and not caused by displacement are
			// counted. For example, with a count-to-freeze of 3, three such changes inside one
			// monitoring period set both freezes and reset the count.
			if (_isFirstCheckpointFound && !isMovedFromPath)
			{
				if (Time.fixedTime < _monitorCheckpointUpdatesStartTime +
				    _settings.PFFrequentCheckpointUpdatesMonitoringPeriod)
				{
					_checkpointUpdateCount++;
				}
				else
				{
					_checkpointUpdateCount = 1;
					_monitorCheckpointUpdatesStartTime = Time.fixedTime;
				}

				if (_checkpointUpdateCount >= _settings.PFFrequentCheckpointUpdatesCountToFreeze)
				{
					_freezeSteps = _settings.PFFrequentCheckpointUpdatesFreezeSteps;
					_timeToUpdateCheckpoint = Time.fixedTime + _settings.PFFrequentCheckpointUpdatesFreezeTime;
					_checkpointUpdateCount = 0;
				}
			}
			else
				_checkpointUpdateCount = 0;
		}

		bool IsMovedFromPath()
		{
			// A gap above 0.005 between the last move target and the actual position means
			// something other than MoveUnit moved the unit.
			return _lastPositionOnPath != null && WorldPosition.Distance(_lastPositionOnPath.Value, _unit.Position.Value) > 5e-3f;
		}

		WorldPosition GetNextPosition(WorldPosition position, WorldPosition target, float step)
		{
			var delta = target - position;
			var distance = delta.Magnitude;
			// Moves at most step toward target without overshooting: with the target 5 away, a
			// step of 2 moves 2 along the direction, and a step of 10 lands exactly on the target.
			return position + delta.Normalized * Mathf.Min(distance, step);
		}
	}
}
