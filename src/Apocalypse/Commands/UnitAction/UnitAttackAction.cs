/*
 * Attacks one target with the unit's weapon through a WeaponHandler until the target's hit points
 * reach zero. It returns Aborted when the target is hidden, out of weapon range or out of line of
 * sight. The constructor registers the target with the handler and Dispose resets it, so the
 * action holds that handler target for its whole lifetime.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Services.Entity;
using Apocalypse.View.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
	public class UnitAttackAction : UnitAtomicAction
	{
		readonly NavModel _navModel;
		readonly WeaponHandler _weaponHandler;

		/// <summary>
		/// Between shots, line of sight is checked again every this many steps.
		/// </summary>
		int _maxStepsToCheckIsVisible = 100;
		/// <summary>
		/// Starts at 0, so the first step decrements it to -1 and checks line of sight at once.
		/// </summary>
		int _stepsToCheckIsVisible;
		public readonly GameEntity Target;

		[Inject]
		public UnitAttackAction(Unit unit, GameEntity target, UnitAttackActionParams unitAttackActionParams) : base(unit)
		{
			_navModel = unitAttackActionParams.NavModel;
			_weaponHandler = unitAttackActionParams.WeaponHandler;

			Target = target;
			_weaponHandler.SetTarget(Unit, Target);
		}

		protected override ActionStatus Step()
		{
			if (Target.HitPoints.Value == 0)
				return ActionStatus.Complete;

			if (!Target.IsVisibleInUnitAttackCommands.Value)
				return ActionStatus.Aborted;

			// Set on each step that gets this far and cleared in Dispose.
			Unit.SetIsAttackingThisTick(true);

			var targetPosition = Target.Position.Value;
			var unitPosition = Unit.Position.Value;

			var attackDistance = Unit.Weapon.Value.AttackDistance;
			if (!Unit.Weapon.Value.IsInRange(unitPosition, targetPosition))
			{
				if (DebugData.SelectedUnitId == Unit.InstanceId)
					Debug.LogError($"attack aborted {Unit.InstanceId}, distance {WorldPosition.Distance(targetPosition, unitPosition)} range {Unit.Weapon.Value.AttackMinDistance}-{attackDistance}");
				return ActionStatus.Aborted;
			}

			_stepsToCheckIsVisible--;
			if (_stepsToCheckIsVisible <= 0)
			{
				if (!_navModel.IsLineOfSight(Unit.Position.Value, Target.Position.Value, NavPointFlags.ViewBlocker))
					return ActionStatus.Aborted;
				_stepsToCheckIsVisible = _maxStepsToCheckIsVisible;
			}

			var isWeaponReady = _weaponHandler.IsWeaponReady(Unit);
			if (isWeaponReady)
			{
				// check visibility again to be sure we can shoot
				if (!_navModel.IsLineOfSight(Unit.Position.Value, Target.Position.Value, NavPointFlags.ViewBlocker))
					return ActionStatus.Aborted;
				// The unit's destination is pinned to its current position while it fires.
				Unit.Destination = Unit.Position.Value;
				// The shot has just confirmed line of sight, so the periodic check starts again
				// from the full count.
				_stepsToCheckIsVisible = _maxStepsToCheckIsVisible;
				_weaponHandler.Attack(Unit, Target);
			}

			return ActionStatus.InProgress;
		}

		public override void Dispose()
		{
			_weaponHandler.ResetTarget(Unit);
			Unit.SetIsAttackingThisTick(false);
		}

		/// <summary>
		/// Each action this factory creates gets the same injected UnitAttackActionParams.
		/// </summary>
		public class Factory : IFactory<Unit, GameEntity, UnitAttackAction>
		{
			readonly UnitAttackActionParams _unitAttackActionParams;

			public Factory(UnitAttackActionParams unitAttackActionParams)
			{
				_unitAttackActionParams = unitAttackActionParams;
			}

			public UnitAttackAction Create(Unit param1, GameEntity param2)
			{
				return new UnitAttackAction(param1, param2, _unitAttackActionParams);
			}
		}
	}
}
