/*
 * Heals the target by Value1, once or repeated by the base class, with Value2 as the period and
 * Value3 as the total time.
 */
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class HealEffect : PossibleDotSkillEffect
	{
		public float HealValue;

		public HealEffect(SkillEffectConfig config) : base(config.Value2, config.Value3, config)
		{
			HealValue = config.Value1;
		}

		public override void ApplyWithPossibleDotEffect(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			target.Heal(HealValue);
		}
	}
}
