/*
 * Keeps a robot unit fighting for as long as it is functional. At intervals it asks the unit's
 * behavior target strategy for a target, then drives a child attack sequence against either the
 * main core or a chosen unit. UpdateTargetIfRequired runs before the dispatch in every step, so a
 * fresh selection takes effect in the same step. Target selection, child aborts and completions
 * all share the countdown in _stepsToUpdateTarget. The sequence returns InProgress, or Aborted
 * once the unit stops being functional, and never Complete.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Behavior;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Entity;
using Apocalypse.View.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
	public class RobotAutopilotSequence : UnitActionSequence
	{
		enum Target
		{
			None,
			Core,
			Unit
		}

		readonly IFactory<Unit, CoreUnit, RobotAttackCoreSequence> _attackCoreFactory;
		readonly GameSettings _settings;
		readonly IFactory<Unit, Unit, RobotAttackHumanSequence> _attackSequenceFactory;
		readonly CoreUnit _mainTarget;
		readonly UnitBehaviorManager _unitBehaviorManager;

		RobotAttackCoreSequence _attackCoreSequence;
		RobotAttackHumanSequence _attackSequence;
		GameEntity _target;
		Target _targetType = Target.None;
		/// <summary>
		/// Steps left before the next target selection; zero means UpdateTargetIfRequired selects
		/// on its next call.
		/// </summary>
		int _stepsToUpdateTarget;
		IFriendOrFoeIdentification _friendOrFoeIdentification;

		readonly bool _debug;

		public class Factory : Factory<Unit, CoreUnit, RobotAutopilotSequence>
		{
		}

		[Inject]
		public RobotAutopilotSequence(
			Unit self,
			CoreUnit target,
			UnitBehaviorManager unitBehaviorManager,
			RobotAttackHumanSequence.Factory attackSequenceFactory,
			RobotAttackCoreSequence.Factory attackCoreFactory,
			GameSettings settings,
			UnitCommandProcessor processor)
			: base(self, processor)
		{
			_mainTarget = target;
			_unitBehaviorManager = unitBehaviorManager;
			_attackSequenceFactory = attackSequenceFactory;
			_attackCoreFactory = attackCoreFactory;
			_settings = settings;
		}

		protected override ActionStatus Step()
		{
			if (!Unit.IsFunctional.Value)
				return ActionStatus.Aborted;
			if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
				Debug.LogError(_targetType);
			UpdateTargetIfRequired();
			switch (_targetType)
			{
				// There is no target yet, or a child attack was just aborted: idle until the
				// countdown runs out and a new target is selected.
				case Target.None:
					return ActionStatus.InProgress;
				case Target.Core:
					if (_attackCoreSequence == null)
						_attackCoreSequence = _attackCoreFactory.Create(Unit, _mainTarget);
					var res1 = _attackCoreSequence.InvokeStep();
					if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
						Debug.LogError("step: " + res1);
					if (res1 == ActionStatus.Aborted)
					{
						_attackCoreSequence.Dispose();
						_attackCoreSequence = null;
						// After a failed core attack, wait before reselecting: with 50 set here,
						// the next 50 steps count it down to 0 and the step after that picks a
						// target again.
						_stepsToUpdateTarget = 50;
						_targetType = Target.None;
					}

					return ActionStatus.InProgress;
				case Target.Unit:
					// The strategy may return a different unit between steps, so the old attack
					// sequence is disposed and a new one is built for the current target. The cast
					// holds because _targetType is Unit only when _target is a Unit.
					if (_attackSequence == null || _target != _attackSequence.Target)
					{
						if (_attackSequence != null)
							_attackSequence.Dispose();
						_attackSequence = _attackSequenceFactory.Create(Unit, (Unit)_target);
					}

					switch (_attackSequence.InvokeStep())
					{
						case ActionStatus.InProgress:
							if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
								Debug.LogError("attack in progress");
							return ActionStatus.InProgress;
						case ActionStatus.Aborted:
							if (_debug && DebugData.SelectedUnitId == Unit.InstanceId)
								Debug.LogError("aborted attack: " + Unit + " To " + _attackSequence.Target);
							_stepsToUpdateTarget = _settings.RobotFramesToUpdateUnitTargetWhenAttackAborted;
							_targetType = Target.None;
							_attackSequence.Dispose();
							_attackSequence = null;
							break;
						case ActionStatus.Complete:
							// The target is finished, so zeroing the countdown makes the very next
							// step select a new target.
							_stepsToUpdateTarget = 0;
							break;
					}

					break;
			}

			return ActionStatus.InProgress;
		}

		void UpdateTargetIfRequired()
		{
			var behavior = _unitBehaviorManager.GetBehavior(Unit);
			// A changed friend-or-foe setting forces a reselection in this same call, because the
			// countdown is zeroed before it is tested.
			if (behavior.SelectTargetStrategy.FriendOrFoeIdentification != _friendOrFoeIdentification)
			{
				_stepsToUpdateTarget = 0;
				_friendOrFoeIdentification = behavior.SelectTargetStrategy.FriendOrFoeIdentification;
			}

			if (_stepsToUpdateTarget > 0)
				_stepsToUpdateTarget--;
			else
			{
				_target = behavior.SelectTargetStrategy.Execute();
				// Anything that is not a Unit, including null, is treated as the core case, and
				// the core sequence always attacks _mainTarget rather than _target.
				_targetType = _target is Unit ? Target.Unit : Target.Core;
				switch (_targetType)
				{
					case Target.Core:
						_stepsToUpdateTarget = _settings.RobotFramesToUpdateCoreTarget;
						break;
					case Target.Unit:
						_stepsToUpdateTarget = _settings.RobotFramesToUpdateUnitTarget;
						break;
					default:
						throw new System.ArgumentOutOfRangeException();
				}
			}
		}

		public override void Dispose()
		{
			if (_attackSequence != null)
				_attackSequence.Dispose();
			if (_attackCoreSequence != null)
			{
				_attackCoreSequence.Dispose();
				_attackCoreSequence = null;
			}
		}
	}
}
