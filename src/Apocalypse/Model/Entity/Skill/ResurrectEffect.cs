/*
 * Revives a unit target, passing Value1 to Resurrect as the heal amount. Null and non-unit targets
 * are skipped.
 */
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class ResurrectEffect : SkillEffect
	{
		public float HealValue;

		public ResurrectEffect(SkillEffectConfig config) : base(config)
		{
			HealValue = config.Value1;
		}

		public override void Apply(UnitSkill unitSkill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			var unitTarget = target as Unit;
			if (unitTarget == null)
				return;

			target.Resurrect(HealValue);
		}
	}
}
