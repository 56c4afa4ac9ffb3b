/*
 * Drives a unit, one Step per tick, to keep hitting a destroyable geometry from a fixed attack
 * position. It stops when the geometry's health reaches zero, when the unit stops being
 * functional, or when the unit is out of weapon range of that position. Step handles these checks,
 * turning and the cooldown, and PerformAttack computes the damage, applies it and raises the
 * geometry-damaged signal.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Signals;
using Apocalypse.View.Entity;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
	public class AttackDestroyableAction : UnitActionSequence
	{
		public class Factory : Factory<Unit, IDestroyableGeometry, WorldPosition, AttackDestroyableAction>
		{
		}

		private readonly GameTime _gameTime;

		private readonly IDestroyableGeometry _destroyable;

		private readonly GeometryDamagedSignal.Trigger _wallDamagedTrigger;

		private readonly DamageCalculator _damageCalculator;

		private readonly WorldPosition _attackPosition;

		private readonly bool _debug;

		/// <summary>
		/// Ticks left until the next shot; it starts at 0, so the first Step already attacks.
		/// </summary>
		private int _weaponCooldown;

		[Inject]
		public AttackDestroyableAction(Unit unit, IDestroyableGeometry destroyable, WorldPosition attackPosition, GeometryDamagedSignal.Trigger wallDamagedTrigger, DamageCalculator damageCalculator, World world, UnitCommandProcessor processor)
			: base(unit, processor)
		{
			_destroyable = destroyable;
			_wallDamagedTrigger = wallDamagedTrigger;
			_damageCalculator = damageCalculator;
			_gameTime = world.GameTime;
			_weaponCooldown = 0;
			_attackPosition = attackPosition;
		}

		protected override ActionStatus Step()
		{
			if (!base.Unit.IsFunctional.Value)
			{
				return ActionStatus.Aborted;
			}
			if (_destroyable.Health.Value <= 0f)
			{
				return ActionStatus.Complete;
			}
			// Distance is measured to the stored attack position, not to the geometry; nothing
			// here moves the unit, so leaving weapon range aborts the action.
			float num = WorldPosition.Distance(base.Unit.Position.Value, _attackPosition);
			if (num > base.Unit.Weapon.Value.AttackDistance.Value)
			{
				if (Application.isEditor)
				{
					DebugMessage("aborting, too far: " + num + " / " + base.Unit.Weapon.Value.AttackDistance);
				}
				return ActionStatus.Aborted;
			}
			// Example with AttackCooldownTicks = 3: tick 1 goes from 0 to -1, fires and resets to
			// 3; ticks 2 and 3 reach 2 and 1; tick 4 reaches 0 and fires, so the unit attacks once
			// every 3 ticks.
			_weaponCooldown--;
			// Turning does not hold back the attack below, so a shot can fire while the unit is
			// still rotating.
			if (!base.Unit.IsRotatedTowards(_attackPosition))
			{
				base.Unit.RotateTowardsView(_attackPosition, _gameTime.ConstantTickTime);
			}
			if (_weaponCooldown <= 0)
			{
				if (Application.isEditor)
				{
					DebugMessage("attack!");
				}
				PerformAttack();
				_weaponCooldown = base.Unit.Weapon.Value.AttackCooldownTicks;
			}
			if (Application.isEditor)
			{
				DebugMessage("cooldown ticks: " + _weaponCooldown);
			}
			return ActionStatus.InProgress;
		}

		private void PerformAttack()
		{
			Weapon value = base.Unit.Weapon.Value;
			Damage damage = _damageCalculator.CalculateDamage(base.Unit, _destroyable, value.Damage, false);
			// If the calculated damage is zero or less, the attack event, the damage and the
			// signal are all skipped.
			if (damage.DamageValue > 0f)
			{
				value.OnAttack.OnNext(_destroyable.CenterPosition);
				_destroyable.ApplyDamage(damage.DamageValue);
				_wallDamagedTrigger.Fire(new GeometryDamagedSignal.SignalData
				{
					Geometry = _destroyable
				});
			}
		}

		public override void Dispose()
		{
		}

		private void DebugMessage(string msg)
		{
			if (_debug && DebugData.SelectedUnitId == base.Unit.InstanceId)
			{
				Debug.LogError("Attack wall, " + msg);
			}
		}
	}
}
