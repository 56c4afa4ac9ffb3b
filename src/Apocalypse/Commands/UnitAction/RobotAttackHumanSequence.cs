/*
 * Makes a robot chase and attack a human unit until the target stops being functional, switching
 * between an Attack state that steps a UnitAttackAction and a GotoTarget state that steps a
 * RobotMoveAction. An aborted attack moves the sequence to GotoTarget, and being in weapon range
 * with line of sight moves it back with a rebuilt attack action. While chasing, the move action is
 * rebuilt as the target moves. A timer aborts the sequence if the target stays beyond visible
 * range for more than TimeMinutesToBreakAttack game minutes.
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
	public class RobotAttackHumanSequence : UnitActionSequence
	{
		public Unit Target { get; private set; }
		private const long TimeMinutesToBreakAttack = 10; //время в минутах, по истечении которого, действие отменяется

		public class Factory : Factory<Unit, Unit, RobotAttackHumanSequence>
		{
		}

		private enum State
		{
			Attack,
			GotoTarget
		}

		private readonly IFactory<Unit, WorldPosition, RobotMoveAction> _moveActionFactory;

		private readonly IFactory<Unit, GameEntity, UnitAttackAction> _unitAttackFactory;

		/// <summary>
		/// When this is empty, the chase has not been set up since the last switch to Attack; Step
		/// uses Count == 0 as that test.
		/// </summary>
		private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

		private RobotMoveAction _robotMoveAction;

		private readonly NavigationTools _navigationTools;

		private readonly World _world;

		private readonly NavModel _navModel;
		
		private UnitAttackAction _robotAttackAction;

		/// <summary>
		/// Zero means no timer running. It is reset to zero whenever the target is back within
		/// visible range.
		/// </summary>
		private long _startTimeToBreakAttack;

		private State _state;

		private bool _debug;

		//временная переменная, чтобы была возможность переключаться между динамикой и другим вариантом уклонений
		private bool _potentialFieldsTestDynamic = true;

		[Inject]
		public RobotAttackHumanSequence(Unit self, Unit target, UnitAttackAction.Factory unitAttackFactory,
			RobotMoveAction.Factory moveActionFactory, NavigationTools navigationTools,
			NavModel navModel,
			World world,
			UnitCommandProcessor processor)
			: base(self, processor)
		{
			Target = target;
			_unitAttackFactory = unitAttackFactory;
			_moveActionFactory = moveActionFactory;
			_navigationTools = navigationTools;
			_navModel = navModel;
			_world = world;
			_robotAttackAction = unitAttackFactory.Create(self, target);
			_state = State.Attack;
		}

		protected override ActionStatus Step()
		{
			if (!Unit.IsFunctional.Value)
			{
				if (Application.isEditor)
				{
					DebugMessage("aborted " + Unit.InstanceId);
				}
				return ActionStatus.Aborted;
			}

			// A target that is no longer functional counts as success, not as an abort.
			if (!Target.IsFunctional.Value)
			{
				return ActionStatus.Complete;
			}

			if (_state == State.GotoTarget)
			{
				var navTargetPost = _navigationTools.ClampPosition(Target.Position.Value);
				var navUnitPos = _navigationTools.ClampPosition(Unit.Position.Value);

				var distance = WorldPosition.Distance(navTargetPost, navUnitPos);

				if (distance > Unit.VisibleRange.Value)
				{
					if (DebugData.SelectedUnitId == Unit.InstanceId)
					{
						Debug.LogError(_startTimeToBreakAttack);
					}

					if (_startTimeToBreakAttack == 0)
					    _startTimeToBreakAttack = _world.GameTime.TotalMinutes.Value;

					// Example: the timer starts at minute 100; at 110 the difference is 10, which
					// is not more than 10, so the chase goes on; at 111 the sequence aborts.
					if (_world.GameTime.TotalMinutes.Value - _startTimeToBreakAttack > TimeMinutesToBreakAttack)
					{
						return ActionStatus.Aborted;
					}
				}
				else
				{
					_startTimeToBreakAttack = 0;
				}

				// Range uses clamped positions and line of sight uses raw ones; on success this
				// branch does not return, so the attack block below runs in the same call.
				if (Unit.Weapon.Value.IsInRange(navUnitPos, navTargetPost) && _navModel.IsLineOfSight(Unit.Position.Value, 
				                                                                                      Target.Position.Value, Data.Spatial.NavPointFlags.ViewBlocker))
				{
					_state = State.Attack;

					if (_robotAttackAction != null)
					{
						_robotAttackAction.Dispose();
					}

					_robotAttackAction = _unitAttackFactory.Create(Unit, Target);

					if (DebugData.SelectedUnitId == Unit.InstanceId)
					{
						Debug.LogError("go ahead attack " + Unit.InstanceId + " " + distance + " " + Unit.Weapon.Value.AttackMinDistance + "-" + Unit.Weapon.Value.AttackDistance);
					}

					// Clearing the subscriptions makes the next switch to GotoTarget rebuild the
					// move action and its subscriptions.
					Unsubscribe();
				}
				else
				{
					if (_subscriptions.Count == 0)
					{
						if (_robotMoveAction != null)
						{
							_robotMoveAction.Dispose();
						}

						_robotMoveAction = null;

						// In this mode the move action is rebuilt only when the target's position
						// maps to a different grid cell, because Distinct drops updates within the
						// same cell.
						if (_potentialFieldsTestDynamic)
						{
							_robotMoveAction = _moveActionFactory.Create(Unit,Target.Position.Value);

							Target.Position.Select(x => _navigationTools.WorldPositionToGridPos(x))
								.Distinct().ProfiledSubscribe(pos =>
								{
									if (_robotMoveAction != null)
									{
										_robotMoveAction.Dispose();
									}
									_robotMoveAction = _moveActionFactory.Create(Unit,
										Target.Position.Value);
								},"RobotAttackHumanSequence.UpdateRobotMoveAction").AddTo(_subscriptions);
						}
						else
						{
							// In this mode the move is aimed at the target's Destination each time
							// IsMoving turns true, or at its current position if it is standing
							// still now.
							Target.IsMoving.Where(x => x).ProfiledSubscribe(x =>
							{
								UpdateOnTargetStartMoving();
							},"RobotAttackHumanSequence.UpdateOnTargetStartMoving").AddTo(_subscriptions);
						
							if (!Target.IsMoving.Value)
							{
								var dest = Target.Position.Value;
								_robotMoveAction = _moveActionFactory.Create(Unit, dest);
							}
						}
					}

					ActionStatus status = _robotMoveAction.InvokeStep();

					if (DebugData.SelectedUnitId == Unit.InstanceId)
					{
						Debug.LogError(
							"attack player: enemy move action " + status + " " + distance + " " +
							Unit.Weapon.Value.AttackDistance);
					}

					// A finished move while still not in range is replaced by one toward the
					// target's Destination if it is moving, or its position if not, and the
					// sequence goes on; other statuses, Aborted included, are returned as the
					// sequence's own.
					if (status == ActionStatus.Complete)
					{
						if (_robotMoveAction != null)
						{
							_robotMoveAction.Dispose();
						}

						_robotMoveAction = _moveActionFactory.Create(Unit,
							((Target.IsMoving.Value) ? Target.Destination : Target.Position.Value));

						return ActionStatus.InProgress;
					}

					return status;
				}
			}

			{


				// Any attack status except Aborted passes through unchanged; Aborted switches to
				// GotoTarget and reports InProgress.
				var s = _robotAttackAction.InvokeStep();

				if (s != ActionStatus.Aborted)
				{
					if (DebugData.SelectedUnitId == Unit.InstanceId)
					{
						Debug.LogError("attack " + Unit.InstanceId + " " + s);
					}
					return s;
				}

				_state = State.GotoTarget;

				if (DebugData.SelectedUnitId == Unit.InstanceId)
				{
					Debug.LogError("goto target " + Unit.InstanceId);
				}
				return ActionStatus.InProgress;
			}
		}

		/// <summary>
		/// Called only from the IsMoving subscription; it replaces the move action with one aimed
		/// at the target's Destination.
		/// </summary>
		private void UpdateOnTargetStartMoving()
		{
			if (_robotMoveAction != null)
			{
				_robotMoveAction.Dispose();
			}

			_robotMoveAction = _moveActionFactory.Create(Unit, Target.Destination);
		}

		private void Unsubscribe()
		{
			_subscriptions.Clear();
		}

		/// <summary>
		/// Releases the subscriptions and both child actions.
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

		/// <summary>
		/// Logs only when _debug is set and this unit is the one selected in DebugData.
		/// </summary>
		private void DebugMessage(string msg)
		{
			if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
			{
				Debug.LogError("Attack player sequence, " + msg);
			}
		}
	}
}
