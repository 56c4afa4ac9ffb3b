/*
 * Flies a drone in a straight line to a fixed destination, without path finding. On the first step
 * it records a start tick DroneRiseTicks ahead. Until that tick it only turns toward the
 * destination; after it, each step turns the drone and moves it by speed times tick time through
 * Unit.MoveTo. It completes within 0.1 of the destination and aborts once the unit stops being
 * functional.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Entity;
using Apocalypse.View.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
	public class ScoutDroneActionSequence : UnitActionSequence
	{
		readonly GameSettings _gameSettings;
		readonly GameTime _gameTime;
		readonly WorldPosition _destination;
		readonly NavigationTools _navTools;
		readonly NavModel _navModel;
		RobotMovementSystem _movementAgent;
		int? _startTick;
		readonly bool _debug;

		public ScoutDroneActionSequence(
			Unit unit,
			WorldPosition destination,
			NavigationTools navTools, NavModel navModel,
			GameSettings gameSettings,
			World world,
			UnitCommandProcessor processor) : base(unit, processor)
		{
			_gameSettings = gameSettings;
			_destination = destination;
			_navTools = navTools;
			_navModel = navModel;
			_gameTime = world.GameTime;
		}

		protected override ActionStatus Step()
		{
			if (!Unit.IsFunctional.Value)
				return ActionStatus.Aborted;
			// The start tick is fixed on the first step, so the rise delay counts from when the
			// sequence begins running.
			if (!_startTick.HasValue)
				_startTick = _gameTime.Tick + _gameSettings.DroneRiseTicks;
			if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
				Debug.LogError("RobotMoveAction  _movementAgent.IsReachedDestination() " + _movementAgent.IsReachedDestination());
			if (!Unit.IsRotatedTowards(_destination))
			{
				Unit.RotateTowardsView(_destination, _gameTime.ConstantTickTime);
			}

			if (_startTick.HasValue && _gameTime.Tick < _startTick)
				return ActionStatus.InProgress;

			// Arrival is tested before moving, so the step that reaches the destination returns
			// InProgress and the next step returns Complete.
			if (WorldPosition.Distance(Unit.Position.Value, _destination) < 0.1f)
			{
				return ActionStatus.Complete;
			}

			var nextPos = GetNextPosition(Unit.Position.Value, _destination,
			                          Unit.MovementSpeed.Value.ToFloat() * _gameTime.ConstantTickTime);
			Unit.MoveTo(nextPos, _navTools, _navModel);
			return ActionStatus.InProgress;
		}

		WorldPosition GetNextPosition(WorldPosition position, WorldPosition target, float step)
		{
			var delta = target - position;
			var distance = delta.Magnitude;
			// The move is capped at the remaining distance, so a final step shorter than one tick
			// of movement lands exactly on the destination.
			return position + delta.Normalized * Mathf.Min(distance, step);
		}

		public override void Dispose()
		{
			if (_movementAgent != null)
			{
				_movementAgent.Dispose();
				_movementAgent = null;
			}
		}

		public class Factory : Factory<Unit, WorldPosition, ScoutDroneActionSequence>
		{
		}
	}
}
