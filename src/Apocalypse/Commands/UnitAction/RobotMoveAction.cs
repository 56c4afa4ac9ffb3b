/*
 * Moves a robot toward a destination one step at a time through a RobotMovementSystem. When an
 * active destroyable obstacle blocks the path within weapon range, it attacks that obstacle with
 * an AttackDestroyableAction until that action ends. Step asks the movement system for the next
 * checkpoint, moves or turns the robot through TryMoveRobot, and falls back to TryBreakObstacle
 * when movement is refused. _obstacleMeet and _obstacleMeetPosition carry the current obstacle
 * between steps, and the child attack action is dropped whenever the obstacle changes. The action
 * completes only when the movement system reports the destination reached.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.View.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
	public class RobotMoveAction : UnitAtomicAction
	{
		readonly IFactory<Unit, IDestroyableGeometry, WorldPosition, AttackDestroyableAction> _attackDestroyableFactory;
		readonly GameSettings _gameSettings;
		readonly IFactory<Unit, RobotMovementSystem> _movementAgentFactory;
		readonly GameTime _gameTime;

		WorldPosition _destination;
		AttackDestroyableAction _attackDestroyableAction;
		RobotMovementSystem _movementAgent;
		/// <summary>
		/// Obstacle found at the current checkpoint; it is kept across steps so an attack can go on
		/// without checking again.
		/// </summary>
		INavObstacle _obstacleMeet;
		WorldPosition? _obstacleMeetPosition;
		bool _isInitialized;
		readonly bool _debug;

		public class Factory : Factory<Unit, WorldPosition, RobotMoveAction>
		{
		}

		/// <summary>
		/// Checkpoint seen on the previous step, used to notice when the route has changed.
		/// </summary>
		WorldPosition? _nextCheckpoint;

		public RobotMoveAction(
			Unit unit,
			WorldPosition destination,
			RobotMovementSystem.Factory movementAgentFactory,
			AttackDestroyableAction.Factory attackDestroyableFactory,
			GameSettings gameSettings,
			World world) :
			base(unit)
		{
			_attackDestroyableFactory = attackDestroyableFactory;
			_gameSettings = gameSettings;
			_movementAgentFactory = movementAgentFactory;
			_destination = destination;
			_gameTime = world.GameTime;
		}

		protected override ActionStatus Step()
		{
			// The first step only creates the movement agent and hands it the destination, so no
			// movement happens until the second step.
			if (!_isInitialized)
			{
				_movementAgent = _movementAgentFactory.Create(Unit);
				_movementAgent.SetTravelPath(_destination);
				_isInitialized = true;
				return ActionStatus.InProgress;
			}
			if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
				Debug.LogError("RobotMoveAction  _movementAgent.IsReachedDestination() " + _movementAgent.IsReachedDestination());
			if (_movementAgent.IsReachedDestination())
				return ActionStatus.Complete;
			var nextCheckpoint = _movementAgent.GetNextCheckpoint();
			// True on the first comparison or when the route moved to a new checkpoint. In that
			// case a remembered obstacle is not attacked and movement is tried first.
			bool needBreak = _nextCheckpoint == null || nextCheckpoint != _nextCheckpoint.Value;
			_nextCheckpoint = nextCheckpoint;
			if (!needBreak && _obstacleMeet != null && _obstacleMeet.Active)
			{
				TryBreakObstacle();
				return ActionStatus.InProgress;
			}
			else
			{
				var moved = TryMoveRobot(nextCheckpoint);
				// TryMoveRobot returns false only when an obstacle is within attack distance, so
				// the robot attacks it instead of moving.
				if (!moved && _obstacleMeet != null)
				{
					TryBreakObstacle();
				}
			}
			return ActionStatus.InProgress;
		}

		public override void Dispose()
		{
			if (_movementAgent != null)
			{
				_movementAgent.Dispose();
				_movementAgent = null;
			}
		}

		/// <summary>
		/// Before the first step this only stores the destination, which Step passes to the agent
		/// when it creates it.
		/// </summary>
		public void SetTravelPath(WorldPosition pos)
		{
			_destination = pos;
			if (_movementAgent != null)
				_movementAgent.SetTravelPath(_destination);
		}

		bool TryMoveRobot(WorldPosition nextCheckpoint)
		{
			if (Application.isEditor)
				DebugData.UnitNextPositionsOnGrid[Unit] = nextCheckpoint;

			if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
				Debug.LogError("RobotMoveAction TryMoveRobot " + nextCheckpoint);
			if (!Unit.IsRotatedTowards(nextCheckpoint))
			{
				Unit.RotateTowardsView(nextCheckpoint, _gameTime.ConstantTickTime);
			}
			// If the robot must finish turning first, report success without moving, so Step does
			// not start attacking an obstacle while the robot is still turning.
			if (_gameSettings.IsRobotRotationRequiredToGoTowards && !Unit.IsRotatedTowards(nextCheckpoint))
			{
				return true;
			}

			var obs = GetObstacleTowards(nextCheckpoint);
			// A different obstacle, or none, leaves the running attack on the old one without a
			// target, so that attack is discarded.
			if (obs != _obstacleMeet && _attackDestroyableAction != null)
			{
				_attackDestroyableAction.Dispose();
				_attackDestroyableAction = null;
			}

			_obstacleMeet = obs;
			if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
				Debug.LogError("RobotMoveAction TryMoveRobot _obstacleMeet: " + _obstacleMeet);
			if (_obstacleMeet != null)
			{
				var distanceToObstacle = WorldPosition.Distance(Unit.Position.Value, _obstacleMeetPosition.Value);
				var attackDistance = Unit.Weapon.Value.AttackDistance;
				// For example, an obstacle 1.5 away with attack distance 2 gives true, so the
				// robot stops and attacks. At 2.5 away the robot keeps moving closer.
				var mustAttackWall = distanceToObstacle < attackDistance.Value;
				if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
					Debug.LogError("RobotMoveAction TryMoveRobot mustAttackWall: " + mustAttackWall + " / " + distanceToObstacle + " / " + attackDistance);
				if (mustAttackWall)
					return false;
			}

			_movementAgent.MoveUnit(_gameTime.ConstantTickTime, nextCheckpoint);
			if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
				Debug.LogError("RobotMoveAction TryMoveRobot move unit");
			return true;
		}

		INavObstacle GetObstacleTowards(WorldPosition checkpoint)
		{
			var obstacle = _movementAgent.GetObstacleInCheckpoint(checkpoint);
			// Only obstacles that are active and have something destroyable count. Any other
			// obstacle is ignored and movement continues.
			INavObstacle res = obstacle != null ? obstacle.Active && obstacle.Destroyable != null ? obstacle : null : null;
			if (res != null)
				_obstacleMeetPosition = checkpoint;
			return res;
		}

		void TryBreakObstacle()
		{
			if (_attackDestroyableAction == null)
			{
				_attackDestroyableAction = _attackDestroyableFactory.Create(Unit, _obstacleMeet.Destroyable, _obstacleMeetPosition.Value);
				if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
					Debug.LogError("RobotMoveAction TryBreakObstacle new _attackDestroyableAction");
			}

			var attackWallRes = _attackDestroyableAction.InvokeStep();
			if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
				Debug.LogError("RobotMoveAction TryBreakObstacle attackWallAction step " + attackWallRes);
			// Complete and Aborted both end the attack, and clearing _obstacleMeet lets the next
			// step move again.
			if (attackWallRes != ActionStatus.InProgress)
			{
				_attackDestroyableAction.Dispose();
				_attackDestroyableAction = null;
				_obstacleMeet = null;
			}
		}
	}
}
