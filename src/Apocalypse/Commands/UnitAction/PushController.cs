/*
 * Turns pushes into movement impulses on units and turns collisions of pushed units into damage.
 * Push adds an impulse along the line from the push source to the target. The two damage methods
 * compare momenta (velocity times weight), with a wall counting as a body that does not move. All
 * damage to entities goes through DamageEntity, which first checks a per-tick suppression list
 * filled by IgnorePushDamageThisTime. An entry only matches when its tick equals the current game
 * tick, and entries for past ticks are dropped lazily during later lookups.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Settings;
using UniRx;
using UnityEngine;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Commands.UnitAction
{
	public class PushController : IDisposable
	{
		/// <summary>
		/// One suppression entry: push damage to Entity is skipped while the game tick equals
		/// FrameTick.
		/// </summary>
		public struct IgnorePushDamage
		{
			public int FrameTick;
			public GameEntity Entity;
		}

		private readonly CompositeDisposable _disposables = new CompositeDisposable();
		private readonly DamageCalculator _damageCalculator;
		private readonly EntityDamager _entityDamager;
		private readonly GameSettings _gameSettings;
		private readonly NavModel _navModel;
		private readonly GameTime _gameTime;
		/// <summary>
		/// Nothing stops duplicate entries; entries for ticks in the past are removed in
		/// IsIgnoreDamage.
		/// </summary>
		private readonly List<IgnorePushDamage> _ignorePushDamage = new List<IgnorePushDamage>();

		public PushController (DamageCalculator damageCalculator, EntityDamager entityDamager, GameSettings gameSettings, NavModel navModel, GameTime gameTime)
		{
			_damageCalculator = damageCalculator;
			_entityDamager = entityDamager;
			_gameSettings = gameSettings;
			_navModel = navModel;
			_gameTime = gameTime;
		}

		public void Dispose ()
		{
			_disposables.Dispose ();
		}

		public void Push (Vector3 pushingSourcePosition, GameEntity target, float pushImpulse)
		{
			Debug.LogWarning ("Push logic is defined! " + pushImpulse + " " + target);
			// Direction runs from the source to the target; if they coincide, Unity's normalized
			// gives a zero vector and the impulse is zero.
			var distFromPusher = target.Position.Value.ToVector3 () - pushingSourcePosition;
			var distFromPusherNormalized = distFromPusher.normalized;
			// Only units are moved; other entities ignore the push.
			var unit = target as Unit;
			if (unit != null)
			{
				var impulse = distFromPusherNormalized * pushImpulse;
				// The impulse is scaled by a global setting and stamped with the current tick.
				unit.AddImpulse (impulse * _gameSettings.PushingImpulseDeltaModifier, _gameTime.Tick);
			}
		}

		public void ApplyDamageWhenPushedToObstacle (Unit actor, Vector3 velocity, RaycastHit wallHit)
		{
			// The obstacle is looked up between the contact point and the position of the
			// collider's transform; it may be null.
			var obstacle = _navModel.GetObstacleBetweenPoints (WorldPosition.FromVector3 (wallHit.point), WorldPosition.FromVector3 (wallHit.transform.position));
			var aVel = velocity;
			// Slow impacts deal no damage to either the wall or the unit.
			if ((aVel - Vector3.zero).magnitude < _gameSettings.MinVelocityToDamageWallOnPush)
			{
				return;
			}
			// The wall counts as having zero force, so diffForce is speed times weight: speed 4
			// and weight 2 give 8, and a PushDamageModifier of 0.5 gives 4 damage.
			var aForce = aVel * actor.Weight;
			var bForce = Vector3.zero;
			var damagerEntity = actor;
			var destroyable = obstacle;
			var diffForce = (aForce - bForce).magnitude;

			var damageAmount = diffForce * damagerEntity.PushDamageModifier;
			var fragileAmount = diffForce * damagerEntity.PushFragileModifier;
			// The wall is damaged only if it has destroyable geometry; the unit takes its fragile
			// damage either way.
			if (destroyable != null && destroyable.Destroyable != null)
			{
				DamageObstacle (damagerEntity, destroyable.Destroyable, damageAmount);
			}
			// No attacker is passed, so the damage settings use a default launch position.
			DamageEntity (null, damagerEntity, fragileAmount);
		}

		public void ApplyDamageWhenPushed (Unit unit1, Unit unit2)
		{
			var aVel = unit1.GetActualVelocity (_gameTime.Tick);
			var bVel = unit2.GetActualVelocity (_gameTime.Tick);
			// The threshold uses relative velocity, so two units moving together at the same speed
			// never hurt each other.
			if ((aVel - bVel).magnitude < _gameSettings.MinVelocityToDamageOnPush)
			{
				return;
			}
			var aForce = aVel * unit1.Weight;
			var bForce = bVel * unit2.Weight;
			// On equal force magnitudes unit2 becomes the damager, because the comparison is
			// strict.
			var aForceIsBigger = aForce.magnitude > bForce.magnitude;
			Unit damagerEntity, damageeEntity;
			if (aForceIsBigger)
			{
				damagerEntity = unit1;
				damageeEntity = unit2;
			}
			else
			{
				damagerEntity = unit2;
				damageeEntity = unit1;
			}
			// Forces are subtracted as vectors: aForce (6,0,0) and bForce (-2,0,0) give 8, so a
			// head-on collision counts more than a rear-end one.
			var diffForce = (aForce - bForce).magnitude;

			var damageAmount = diffForce * damagerEntity.PushDamageModifier;
			var fragileAmount = diffForce * damagerEntity.PushFragileModifier;

			// Both amounts use the damager's modifiers and are halved. The weaker unit takes
			// damageAmount from the stronger one, and the stronger unit takes fragileAmount with
			// the weaker unit as attacker.
			var damageFactorForAttacker = 0.5f;
			DamageEntity (damagerEntity, damageeEntity, damageAmount * damageFactorForAttacker);
			DamageEntity (damageeEntity, damagerEntity, fragileAmount * damageFactorForAttacker);
		}

		/// <summary>
		/// Call this with the tick that the damage will happen on; the entry has no effect on any
		/// other tick.
		/// </summary>
		public void IgnorePushDamageThisTime (GameEntity entity, int frameTick)
		{
			_ignorePushDamage.Add (new IgnorePushDamage
			{
				FrameTick = frameTick,
				Entity = entity,
			});
		}

		private void DamageObstacle (GameEntity attacker, IDestroyableGeometry destroyable, float damage)
		{
			// Min and max are equal, so the damage calculator gets no random spread.
			var damageRange = new IntRange (Mathf.RoundToInt (damage), Mathf.RoundToInt (damage));
			var calculatedDamage = _damageCalculator.CalculateDamage (attacker, destroyable, damageRange, false);
			destroyable.ApplyDamage (calculatedDamage.DamageValue);
		}

		private void DamageEntity (GameEntity attacker, GameEntity target, float damage)
		{
			if (IsIgnoreDamage (target))
			{
				return;
			}
			var damageRange = new IntRange (Mathf.RoundToInt (damage), Mathf.RoundToInt (damage));
			// Push damage ignores dodge, goes through armor, never crits and skips geometry buffs.
			var attackSettings = new DamageSettings ()
			{
				IgnoreArmor = false,
				IgnoreDodge = true,
				IsCritPossible = false,
				ApplyGeometryBuffs = false,
				BulletLaunchPosition = attacker == null ? default(WorldPosition) : attacker.Position.Value
			};
			_entityDamager.ApplyDamage (attacker, target, damageRange, attackSettings);
		}

		/// <summary>
		/// Stops at the first match, so stale entries after it stay until a later scan; entries for
		/// future ticks are kept.
		/// </summary>
		private bool IsIgnoreDamage (GameEntity target)
		{
			var frameTick = _gameTime.Tick;
			for (var i = 0; i < _ignorePushDamage.Count; i++)
			{
				var ignorePushDamage = _ignorePushDamage[i];
				if (ignorePushDamage.FrameTick == frameTick && ignorePushDamage.Entity == target)
				{
					return true;
				}
				if (ignorePushDamage.FrameTick < frameTick)
				{
					_ignorePushDamage.RemoveAt (i);
					// RemoveAt shifts the following items down, so the index is stepped back to
					// avoid skipping one.
					i--;
				}
			}
			return false;
		}
	}
}
