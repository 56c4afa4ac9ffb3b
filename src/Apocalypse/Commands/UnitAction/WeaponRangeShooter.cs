/*
 * Turns one weapon shot into bullet raycasts, direct damage, shot visuals and, in circle mode,
 * delayed area damage. Shoot picks a pattern by AreaOfEffect: one ray, a fan of rays for a cone,
 * one ray whose stop point later explodes, or one ray whose damage steps down with distance. The
 * three AreaOfEffectParameter values mean different things per mode. Parameter1 is the cone
 * half-angle, the explosion radius or the number of damage steps; Parameter2 is the cone step or
 * the explosion delay in seconds; Parameter3 is the bullet speed for visuals and travel time. Area
 * damage is scheduled on the tick scheduler, so it lands on a later tick than the shot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.Misc;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction
{
	public class WeaponRangeShooter
	{
		private readonly AffectedEntitySelector _affectedEntitySelector;
		private readonly BulletRaycaster _bulletRaycaster;
		private readonly EntityMaskUtil _entityMaskUtil;
		private readonly HitController _hitController;
		private readonly ObstacleDamager _obstacleDamager;
		private readonly TickScheduler _tickScheduler;
		private readonly GameTime _gameTime;
		private readonly ShootEffectVisualizer _shootEffectVisualizer;

		/// <summary>
		/// Shared by all direct hits: crits are possible, dodge and armor apply, push logic stays
		/// on and there is no launch position.
		/// </summary>
		private readonly HitSettings _bulletHitSettings = new HitSettings ()
		{
			IgnorArmor = false,
			IgnorDodge = false,
			IsCritPossible = true,
			NoPushLogic = false,
			BulletLaunchPosition = null,
		};

		public WeaponRangeShooter (BulletRaycaster bulletRaycaster, HitController hitController, AffectedEntitySelector affectedEntitySelector, EntityMaskUtil entityMaskUtil,
		                           ObstacleDamager obstacleDamager, TickScheduler tickScheduler, GameTime gameTime, ShootEffectVisualizer shootEffectVisualizer)
		{
			_bulletRaycaster = bulletRaycaster;
			_hitController = hitController;
			_affectedEntitySelector = affectedEntitySelector;
			_entityMaskUtil = entityMaskUtil;
			_obstacleDamager = obstacleDamager;
			_tickScheduler = tickScheduler;
			_gameTime = gameTime;
			_shootEffectVisualizer = shootEffectVisualizer;
		}

		public void Shoot (Unit unit, Weapon weapon, Vector3 shootVector, float maxDistance)
		{
			var flyThroughEntities = weapon.BulletFlyThroughEntities;
			var damageEntitiesMask = weapon.BulletDamageEntities;

			switch (weapon.AreaOfEffect)
			{
				case AreaOfEffectType.Ray:
					LaunchBullet (unit, shootVector, flyThroughEntities, damageEntitiesMask, 0f, maxDistance);
					break;
				case AreaOfEffectType.Cone:
					LaunchCone (unit, weapon, shootVector, flyThroughEntities, damageEntitiesMask, maxDistance);
					break;
				case AreaOfEffectType.CircleInPoint:
					LaunchBullet (unit, shootVector, flyThroughEntities, damageEntitiesMask, weapon.AreaOfEffectParameter1, maxDistance);
					break;
				case AreaOfEffectType.RayReducingDamage:
					LaunchBullet (unit, shootVector, flyThroughEntities, damageEntitiesMask, 0f, maxDistance, weapon.AreaOfEffectParameter1);
					break;
				default:
					// An AreaOfEffect value not handled above throws.
					throw new ArgumentOutOfRangeException (weapon.AreaOfEffect.ToString ());
			}
		}

		private void LaunchCone (Unit unit, Weapon weapon, Vector3 shootVector, EntityMask flyThroughEntities, EntityMask damageEntities, float maxDistance)
		{
			// The sweep runs from -start to +start inclusive in equal steps: a start of 30 with a
			// step of 10 fires 7 bullets.
			var start = new Fixed4X4 (weapon.AreaOfEffectParameter1);
			var step = new Fixed4X4 (weapon.AreaOfEffectParameter2);
			for (var angle = -start; angle <= start; angle += step)
			{
				var shootX = shootVector.x;
				var shootZ = shootVector.z;
				// Sine and cosine come from fixed-point lookup tables and are converted back to
				// float.
				var cosAngleofCurrentBullet = Fixed4X4.ToFloat (Fixed4x4CosTable.Cos (angle));
				var sinAngleofCurrentBullet = Fixed4X4.ToFloat (Fixed4x4SinTable.Sin (angle));
				// A 2D rotation in the XZ plane keeps the shot's horizontal length and drops its Y
				// component.
				var xForBullet = shootX * cosAngleofCurrentBullet - shootZ * sinAngleofCurrentBullet;
				var zForBullet = shootZ * cosAngleofCurrentBullet + shootX * sinAngleofCurrentBullet;
				var vector = new Vector3 (xForBullet, 0f, zForBullet);
				LaunchBullet (unit, vector, flyThroughEntities, damageEntities, 0f, maxDistance);
			}
		}

		private void LaunchBullet(Unit unit, Vector3 vector, EntityMask flyThroughEntities, EntityMask damageEntitiesMask, float damageRadiusAtBulletStop, float maxDistance, float reduceDamageOnDistance = 0f)
		{
			Vector3? pointHit;
			// pointHit is where the bullet stopped, or null if it reached max distance without
			// stopping.
			var hits = _bulletRaycaster.RaycastBullet(unit, vector, flyThroughEntities, out pointHit, maxDistance);
			// In area mode the bullet deals no direct damage; all its damage comes from the
			// scheduled explosion.
			var isAreaDamageDefined = damageRadiusAtBulletStop != 0f;
			if (!isAreaDamageDefined)
			{
				foreach (var hit in hits.OfType<GameEntity>())
				{
					// The mask is checked against each hit relative to the shooter, for example to
					// tell allies from enemies.
					if (_entityMaskUtil.Matches (damageEntitiesMask, hit, unit))
					{
						var damage = CalculateDamageOnDistance (unit, hit.Position.Value, reduceDamageOnDistance);
						_hitController.Hit (unit, hit, damage, _bulletHitSettings);
					}
				}

				foreach (var navObstacle in hits.OfType<INavObstacle>())
				{
					var hit = navObstacle.Destroyable;
					if (hit != null && damageEntitiesMask.Matches (hit))
					{
						// For obstacles, falloff distance is measured to the center of the
						// obstacle's rectangle.
						var damage = CalculateDamageOnDistance (unit, navObstacle.Rect.Center, reduceDamageOnDistance);
						_hitController.Hit (unit, hit, damage, false);
					}
				}
			}
			var weapon = unit.Weapon.Value;
			// Without a stop point, the visual ends at full AttackDistance along the shot
			// direction.
			var pointHitOrDefault = pointHit.GetValueOrDefault (unit.Position.Value.ToVector3 () + WorldPosition.FromVector3 (vector).Normalized.ToVector3 () * weapon.AttackDistance.Value);
			_shootEffectVisualizer.CreateShootEffectFor(weapon, new ShootData
			{
				TargetPoint = pointHitOrDefault,
				AttackerPoint = weapon.BarrelPosition,
				Speed = weapon.AreaOfEffectParameter3,
			});
			// Delay is travel time plus the explosion timeout, each cut to whole ticks. Distance
			// 20 at speed 10 gives 2 s, which is 20 ticks at 0.1 s per tick; a 0.5 s timeout adds
			// 5 ticks, so damage lands 25 ticks later.
			if (isAreaDamageDefined)
			{
				float bltSpeed = weapon.AreaOfEffectParameter3;
				var distance = WorldPosition.Distance(unit.Position.Value, WorldPosition.FromVector3(pointHitOrDefault));
				var timeSeconds = distance / bltSpeed;
				int travelTimeTicks = (int) (timeSeconds / _gameTime.ConstantTickTime);
				var timeout = weapon.AreaOfEffectParameter2;
				int timeoutTicks = (int) (timeout / _gameTime.ConstantTickTime);
				// The callback captures the unit, so the damage uses the unit's stats at the tick
				// the explosion happens.
				_tickScheduler.ScheduleAtTick (_gameTime.Tick + travelTimeTicks + timeoutTicks, () => DamageInRadius (pointHitOrDefault, damageRadiusAtBulletStop, unit, damageEntitiesMask));
			}
		}

		/// <summary>
		/// Damage drops in steps of 1/reduceDamageRanges of the attack distance. Damage 100 at
		/// distance 12 with AttackDistance 20 and 4 steps gives 0.6, floor(2.4) = 2, 2/4 = 0.5, so
		/// 50 damage.
		/// </summary>
		private IntRange CalculateDamageOnDistance(Unit unit, WorldPosition target, float reduceDamageRanges)
		{
			var damage = unit.Damage.Value;
			if (reduceDamageRanges == 0f)
			{
				// With no reduction set, the unit's damage is used whole, cut to an integer.
				return new IntRange ((int)damage);
			}

			var diff = WorldPosition.Distance (unit.Position.Value, target);
			float attackDistance = unit.Weapon.Value.AttackDistance.Value;
			var value = diff / attackDistance;
			var mostCloseRange = Mathf.FloorToInt (value * reduceDamageRanges) / reduceDamageRanges;
			var leftDamageFactor = 1.0f - mostCloseRange;
			var damageRange = new IntRange ((int)(damage * leftDamageFactor), (int)(damage * leftDamageFactor));
			return damageRange;
		}

		private void DamageInRadius(Vector3 pointHit, float damageRadius, Unit unit, EntityMask damageEntitiesMask)
		{
			// A zero radius deals no damage at all, not even to obstacles.
			if (damageRadius == 0f)
			{
				return;
			}

			var pointOnLandscape = WorldPosition.FromVector3 (pointHit);
			// Every entity returned around the impact point takes full unit damage; the entity
			// mask is applied only to the obstacle step below.
			var entities = _affectedEntitySelector.RaycastEntitiesAround (pointOnLandscape, damageRadius);
			var totalDamage = unit.Damage.Value;
			// Explosion hits ignore dodge, never crit and count the impact point as their origin.
			var settings = new HitSettings{
				BulletLaunchPosition = pointOnLandscape,
				IgnorDodge = true,
				IsCritPossible = false,
				IgnorArmor = false,
			};
			foreach (var entity in entities)
			{
				_hitController.Hit (unit, entity, new IntRange((int) unit.Damage.Value), settings);
			}
			// Obstacles are damaged only when the mask includes Ground, with damage falling
			// linearly from full at the center to zero at the edge of the radius.
			if (damageEntitiesMask.IsDefined(EntityMask.Ground))
			{
				var data = new ExplosionData
				{
					Damage = totalDamage,
					InterpolateDamage = true,
					Radius = damageRadius,
					InterpolationCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f),
				};
				_obstacleDamager.DamageObstacles (data, pointOnLandscape);
			}
		}
	}
}
