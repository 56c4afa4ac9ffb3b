/*
 * Runs a unit's weapon logic from tick to tick: reloading, readiness checks, firing and targeting.
 * All state lives on the Weapon (LoadedClipSize, StartReloadWeaponTick,
 * StartWaitingAfterFireQueue, BulletsShootedDuringFireQueue) and on the unit's LastAttackTick. A
 * ClipSize of 0 means the weapon has no clip, and a BulletCountInFireQueue of 0 means it does not
 * fire in bursts. ReloadWeapon is meant to be called over several ticks, starting a reload first
 * and finishing it later. Attack throws on an empty clip, so callers check IsWeaponReady first,
 * and that check can itself start a burst pause.
 */
using System;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Apocalypse.View.Entity;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction
{
	public class WeaponHandler
	{
		private readonly WeaponRangeShooter _weaponRangeShooter;
		private readonly ReloadWeaponStartedSignal.Trigger _reloadWeaponStartedTrigger;
		private readonly GameTime _gameTime;
		private readonly bool _debug;

		public WeaponHandler(WeaponRangeShooter weaponRangeShooter, World world, ReloadWeaponStartedSignal.Trigger reloadWeaponStartedTrigger)
		{
			_weaponRangeShooter = weaponRangeShooter;
			_reloadWeaponStartedTrigger = reloadWeaponStartedTrigger;
			_gameTime = world.GameTime;
		}

		public bool IsReloadingRequired(Unit unit)
		{
			// True only for clip weapons with no rounds left; weapons without a clip never need
			// reloading.
			return IsWeaponUseClip (unit) && unit.Weapon.Value.LoadedClipSize < 1;
		}

		public bool CanReloadWeaponClip (Unit unit)
		{
			// False for a full clip: 30 of 30 gives false, 29 of 30 gives true.
			return IsWeaponUseClip (unit) && !(unit.Weapon.Value.LoadedClipSize == unit.Weapon.Value.ClipSize);
		}

		public void ReloadWeapon(Unit unit)
		{
			int tick = _gameTime.Tick;
			// The first call records the start tick, fires the signal and sets the Reload state,
			// then returns without refilling.
			if (!unit.Weapon.Value.StartReloadWeaponTick.Value.HasValue)
			{
				unit.Weapon.Value.StartReloadWeaponTick.Value = tick;
				_reloadWeaponStartedTrigger.Fire (new ReloadWeaponStartedSignal.Data
				{
					Unit = unit,
					Weapon = unit.Weapon.Value,
					ReloadTicks = unit.Weapon.Value.ReloadTicks
				});
				unit.Weapon.Value.State.OnNext (Weapon.WeaponState.Reload);
				return;
			}
			// Later calls finish the reload once the tick is strictly past start plus ReloadTicks:
			// a start of 100 with 20 ReloadTicks refills at tick 121.
			var num = unit.Weapon.Value.StartReloadWeaponTick.Value;
			var nullable = num.HasValue
				               ? new int?(num.GetValueOrDefault() + unit.Weapon.Value.ReloadTicks)
				               : new int?();
			var num2 = nullable;
			if (num2.HasValue && tick > num2.GetValueOrDefault())
			{
				unit.Weapon.Value.LoadedClipSize = unit.Weapon.Value.ClipSize;
				unit.Weapon.Value.StartReloadWeaponTick.Value = null;
			}
		}

		/// <summary>
		/// Refills at once and clears any pending reload, without firing the reload-started signal.
		/// </summary>
		public void ReloadWeaponInstantly(Unit unit)
		{
			unit.Weapon.Value.State.OnNext (Weapon.WeaponState.Reload);
			unit.Weapon.Value.LoadedClipSize = unit.Weapon.Value.ClipSize;
			unit.Weapon.Value.StartReloadWeaponTick.Value = null;
		}

		/// <summary>
		/// The checks run in this order: reload, burst pause, warm-up, cooldown. The burst check
		/// can change weapon state.
		/// </summary>
		public bool IsWeaponReady(Unit unit)
		{
			if (IsReloadingRequired(unit))
			{
				return false;
			}
			if (IsFireQueueOnTimeout (unit))
			{
				return false;
			}
			if (!unit.Weapon.Value.IsWarmedUp)
			{
				return false;
			}
			// The cooldown comparison is strict: a last attack at tick 50 with a cooldown of 5
			// allows firing from tick 56.
			return _gameTime.Tick - unit.LastAttackTick.Value > unit.Weapon.Value.AttackCooldownTicks;
		}

		public void Attack (Unit unit, GameEntity target)
		{
			// The unit turns to face the target before the shot is counted or fired.
			unit.RotateTowardsView(target.Position.Value, _gameTime.ConstantTickTime);
			if (IsWeaponUseClip (unit))
			{
				if (unit.Weapon.Value.LoadedClipSize < 1)
				{
					throw new InvalidOperationException ("can not shoot from unloaded weapon " + unit + " " + unit.Weapon.Value);
				}
				// Clip weapons spend a round; other weapons count shots toward the current burst
				// instead.
				unit.Weapon.Value.LoadedClipSize--;
			}
			else
			{
				unit.Weapon.Value.BulletsShootedDuringFireQueue++;
			}
			if (_debug && DebugData.SelectedUnitId == unit.InstanceId )
			{
				Debug.LogError ("attack - hit");
			}
			Shoot (unit, target);
			// The attack tick is recorded after the shot and feeds the cooldown check in
			// IsWeaponReady.
			unit.LastAttackTick.Value = _gameTime.Tick;
		}

		private void Shoot (Unit unit, GameEntity target)
		{
			var weapon = unit.Weapon.Value;
			// The shot vector points from the shooter to the target and is not normalized.
			var diff = target.Position.Value - unit.Position.Value;
			// The range passed on is the weapon's AttackDistance.
			var distance = weapon.AttackDistance.Value;
			_weaponRangeShooter.Shoot (unit, weapon, diff.ToVector3(), distance);
			weapon.OnAttack.OnNext (target.Position.Value);
			weapon.State.OnNext (Weapon.WeaponState.Attack);
		}

		private bool IsFireQueueOnTimeout(Unit unit)
		{
			if (!IsWeaponUseFireQueues (unit))
			{
				return false;
			}
			// While a pause is running, firing is blocked until TicksBetweenFireQueues have
			// passed. A pause that started at tick 200 with 10 between bursts blocks ticks 200 to
			// 209 and clears at tick 210.
			if (unit.Weapon.Value.StartWaitingAfterFireQueue.Value.HasValue)
			{
				var deltha = _gameTime.Tick - unit.Weapon.Value.StartWaitingAfterFireQueue.Value.Value;
				if (deltha < unit.Weapon.Value.TicksBetweenFireQueues)
				{
					return true;
				}
				unit.Weapon.Value.StartWaitingAfterFireQueue.Value = null;
				// After clearing, the method returns without looking at the shot count, so one
				// shot goes through right after the pause.
				return false;
			}

			var bulletCountInFireQueue = unit.Weapon.Value.BulletCountInFireQueue;
			if (IsWeaponUseClip (unit))
			{
				// Shots since the last reload come from the clip: ClipSize 30 and 25 loaded give
				// 5, which with bursts of 5 starts a pause. This also holds with a full clip,
				// because 0 % n is 0.
				var bulletsShootedAfterLastReload = unit.Weapon.Value.ClipSize - unit.Weapon.Value.LoadedClipSize;
				if (bulletsShootedAfterLastReload % bulletCountInFireQueue == 0)
				{
					unit.Weapon.Value.StartWaitingAfterFireQueue.Value = _gameTime.Tick;
					unit.Weapon.Value.State.OnNext (Weapon.WeaponState.Queue);
					return true;
				}
			}
			else
			{
				// Non-clip weapons use their own burst counter, which is reset to 0 whenever a
				// pause starts.
				var bulletsInFireQueue = unit.Weapon.Value.BulletsShootedDuringFireQueue;
				if (bulletsInFireQueue % bulletCountInFireQueue == 0)
				{
					unit.Weapon.Value.StartWaitingAfterFireQueue.Value = _gameTime.Tick;
					unit.Weapon.Value.BulletsShootedDuringFireQueue = 0;
					unit.Weapon.Value.State.OnNext (Weapon.WeaponState.Queue);
					return true;
				}
			}
			return false;
		}

		private static bool IsWeaponUseClip(Unit unit)
		{
			// A zero ClipSize means the weapon has no clip.
			return unit.Weapon.Value.ClipSize != 0;
		}

		private static bool IsWeaponUseFireQueues(Unit unit)
		{
			// A zero BulletCountInFireQueue means the weapon does not fire in bursts; it also
			// keeps the modulo checks above from dividing by zero.
			return unit.Weapon.Value.BulletCountInFireQueue != 0;
		}

		public void SetTarget (Unit unit, GameEntity target)
		{
			unit.Weapon.Value.Target.Value = target;
		}

		public void ResetTarget (Unit unit)
		{
			unit.Weapon.Value.Target.Value = null;
		}
	}
}
