/*
 * Damages obstacles around the effect position, using Value1 as the damage and the skill's
 * EffectRadius as the explosion radius.
 */
using Apocalypse.Commands.Misc;
using Apocalypse.Commands.UnitAction;
using Apocalypse.NetClient.Models.Config;
using UnityEngine;

namespace Apocalypse.Model.Entity.Skill
{
	public class ObstacleAreaDamageEffect : SkillEffect
	{
		private readonly ObstacleDamager _obstacleDamager;
		public float Damage;

		public ObstacleAreaDamageEffect(SkillEffectConfig config, ObstacleDamager obstacleDamager) : base(config)
		{
			Damage = config.Value1;
			_obstacleDamager = obstacleDamager;
		}

		public override void Apply(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			var explosion = new ExplosionData
			{
				Damage = Damage,
				InterpolateDamage = true,
				Radius = skill.EffectRadius,
				InterpolationCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f)
			};

			_obstacleDamager.DamageObstacles(explosion, effectPosition);
		}
	}
}
