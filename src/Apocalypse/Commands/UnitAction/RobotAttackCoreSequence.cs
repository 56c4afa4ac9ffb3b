/*
 * Makes a robot attack a core unit until the core's hit points reach zero, switching between two
 * states. In Attack it steps a UnitAttackAction. When that action aborts, the sequence moves to
 * GotoTarget, where it steps a RobotMoveAction until the weapon is in range and has line of sight,
 * then rebuilds the attack action. A subscription to the core's position updates the move action's
 * travel path while the robot chases.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Utils;
using Zenject;
using UniRx;
using UnityEngine;
using Apocalypse.View.Entity;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Commands.UnitAction
{
	public class RobotAttackCoreSequence : UnitActionSequence
	{
		public Apocalypse.Model.Entity.CoreUnit Target { get; private set; }

		public class Factory : Factory<Unit, CoreUnit, RobotAttackCoreSequence>
		{
		}

		private enum State
		{
			Attack,
			GotoTarget
		}

		private readonly bool _debug;

		private readonly NavigationTools _navigationTools;

		private readonly IFactory<Unit, WorldPosition, RobotMoveAction> _moveActionFactory;

		private readonly IFactory<Unit, GameEntity, UnitAttackAction> _unitAttackFactory;

		private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

		private RobotMoveAction _robotMoveAction;

		private readonly NavModel _navModel;

		private UnitAttackAction _robotAttackAction;

		private State _state;

		[Inject]
		public RobotAttackCoreSequence(Unit self, CoreUnit target, 
			UnitAttackAction.Factory unitAttackFactory, RobotMoveAction.Factory moveActionFactory, 
			NavigationTools navigationTools,
			NavModel navModel,
			UnitCommandProcessor processor)
			: base(self, processor)
		{
			Target = target;
			_unitAttackFactory = unitAttackFactory;
			_moveActionFactory = moveActionFactory;
			_navigationTools = navigationTools;
			_navModel = navModel;
			// The sequence starts in Attack with an attack action already built, so the first Step
			// tries to attack before any movement.
			_robotAttackAction = unitAttackFactory.Create(self, target);
			_state = State.Attack;
		}

		protected override ActionStatus Step()
		{
			if (!Unit.IsFunctional.Value)
			{
				return ActionStatus.Aborted;
			}

			// Completion is tested against exactly zero hit points.
			if (Target.HitPoints.Value == (NetClient.Models.Data.Fixed4X4)0)
			{
				if (_debug)
				Debug.LogError("complete attack core: " + Target.HitPoints.Value);

				return ActionStatus.Complete;
			}

			if (_state == State.GotoTarget)
			{
				// Range is checked on positions clamped by NavigationTools, while line of sight
				// uses the raw positions.
				var unitPos = _navigationTools.ClampPosition(Unit.Position.Value);
				var targetPost = _navigationTools.ClampPosition(Target.Position.Value);
				var distance = WorldPosition.Distance(targetPost, unitPos);
				
				if (Unit.Weapon.Value.IsInRange(unitPos, targetPost) && _navModel.IsLineOfSight(Unit.Position.Value, Target.Position.Value, Data.Spatial.NavPointFlags.ViewBlocker))
				{
					// This branch does not return, so control falls through to the attack block
					// below and the new attack action gets its first step in the same call.
					_state = State.Attack;

					if (_robotAttackAction != null)
					{
						_robotAttackAction.Dispose();
					}

					_robotAttackAction = _unitAttackFactory.Create(Unit,Target);

					if (_debug)
					if (DebugData.SelectedUnitId == Unit.InstanceId)
					{
						Debug.LogError("attack core: go ahead attack " + Unit.InstanceId);
					}
				}
				else
				{
					if (_robotMoveAction == null)
					{
						_robotMoveAction = _moveActionFactory.Create(Unit, Target.Position.Value);
					}

					// The subscription is made only once, and Unsubscribe is called only from
					// Dispose, so it stays active across later state switches.
					if (_subscriptions.Count == 0)
					{
						Target.Position.ProfiledSubscribe(pos =>
						{
						  _robotMoveAction.SetTravelPath(pos);
						}, "RobotAttackCoreSequence.1").AddTo(_subscriptions);
					}

					ActionStatus status = _robotMoveAction.InvokeStep();

					if (_debug)
					if (DebugData.SelectedUnitId == Unit.InstanceId)
					{
						Debug.LogError(
							"attack core: movement " +
							status + " " +
							distance + " " +
							Unit.Weapon.Value.AttackDistance + " / " +
							_navModel.IsLineOfSight(Unit.Position.Value, Target.Position.Value, Data.Spatial.NavPointFlags.ViewBlocker));
					}

					// A finished move while the core is still out of range or sight is replaced by
					// a new move to the core's current position and reported as InProgress; any
					// other status, Aborted included, is returned as the sequence's own.
					if (status == ActionStatus.Complete)
					{
						if (_robotMoveAction != null)
						{
							_robotMoveAction.Dispose();
						}

						_robotMoveAction = _moveActionFactory.Create(Unit, Target.Position.Value);

						return ActionStatus.InProgress;
					}

					return status;
				}
			}

			{
				// Any status from the attack action except Aborted is returned unchanged, Complete
				// included.
				var s = _robotAttackAction.InvokeStep();

				if (s != ActionStatus.Aborted)
				{
					if (_debug)
					if (DebugData.SelectedUnitId == Unit.InstanceId)
					{
						Debug.LogError("still attack core " + Unit.InstanceId + " " + s);
					}
					return s;
				}

				_state = State.GotoTarget;

				if (_debug)
				if (DebugData.SelectedUnitId == Unit.InstanceId)
				{
					Debug.LogError("attack core - goto target " + Unit.InstanceId);
				}
				return ActionStatus.InProgress;
			}
		}

		private void Unsubscribe()
		{
			_subscriptions.Clear();
		}

		/// <summary>
		/// Releases the position subscription and both child actions.
		/// </summary>
		public override void Dispose()
		{
			Unsubscribe();

			if (_robotAttackAction != null)
			{
				_robotAttackAction.Dispose();
			}

			if (_robotMoveAction != null)
			{
				_robotMoveAction.Dispose();
			}
		}
	}
}
