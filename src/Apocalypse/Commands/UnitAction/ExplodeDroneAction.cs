/*
 * Makes a drone explode in a single step: it hits itself, hits every entity the raycast search
 * returns within the radius around its position, and plays the explosion skill effect. Step always
 * returns Complete, so the action never runs for more than one call.
 */
using System.Collections.Generic;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data;
using Apocalypse.Model.Entity;
using Zenject;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction
{
	public class ExplodeDroneAction : UnitActionSequence
	{
		public class Factory : Factory<RobotUnit, float, float, ExplodeDroneAction>
		{
		}

		private const string DroneExplodeSkillId = "DroneExplode";

		private readonly float _radius;

		private readonly float _damage;

		private readonly AffectedEntitySelector _affectedEntitySelector;

		private readonly SkillEffectPlayer _skillEffectPlayer;

		private readonly HitController _hitController;

		public ExplodeDroneAction(Unit unit, float radius, float damage, AffectedEntitySelector affectedEntitySelector, SkillEffectPlayer skillEffectPlayer, HitController hitController, UnitCommandProcessor processor) 
			: base(unit, processor)
		{
			_radius = radius;
			_damage = damage;
			_affectedEntitySelector = affectedEntitySelector;
			_skillEffectPlayer = skillEffectPlayer;
			_hitController = hitController;
		}

		public override void Dispose()
		{
		}

		protected override ActionStatus Step()
		{
			var unitPos = Unit.Position.Value;

			// The same settings are used for the self-hit and for every area hit: dodge is
			// ignored, armor applies, no crits and no push.
			HitSettings hitsetting = new HitSettings
			{
				IgnorArmor = false, 
				IgnorDodge = true, 
				IsCritPossible = false,  
				NoPushLogic = true,
				BulletLaunchPosition = unitPos
			};
			// The drone is the target of its own hit, with both ends of the damage range set to
			// Fixed4X4.MaxIntValue.
			_hitController.Hit(Unit, Unit, new IntRange(NetClient.Models.Data.Fixed4X4.MaxIntValue, NetClient.Models.Data.Fixed4X4.MaxIntValue), hitsetting);

			// The float damage is truncated, so 12.7 becomes a fixed range of 12 to 12.
			IntRange damage = new IntRange((int)_damage, (int)_damage);
			List<GameEntity> affectedEntities = _affectedEntitySelector.RaycastEntitiesAround(unitPos, _radius);
			foreach (GameEntity entity in affectedEntities)
			{
				_hitController.Hit(Unit, entity, damage, hitsetting);
			}
			_skillEffectPlayer.PlaySkillEffect(Unit, Unit.Position.Value, DroneExplodeSkillId, unitPos, _radius, null);

			return ActionStatus.Complete;
		}
	}
}
