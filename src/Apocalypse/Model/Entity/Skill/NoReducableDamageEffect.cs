/*
 * Like DamageEffect but ignores armor as well as dodge. Value1 is truncated to the damage, and the
 * base may repeat it with Value2 as the period and Value3 as the total time.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Data;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class NoReducableDamageEffect : PossibleDotSkillEffect
	{
		private readonly HitController _hitController;
		public int Damage;

		public NoReducableDamageEffect(SkillEffectConfig config, HitController hitController)
			: base(config.Value2, config.Value3, config)
		{
			_hitController = hitController;
			Damage = (int) config.Value1;
		}

		public override void ApplyWithPossibleDotEffect(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			// Crits and push are off and the range holds one value, so every application uses the
			// same amount regardless of armor.
			var hitSettings = new HitSettings
			{
				IgnorArmor = true,
				IgnorDodge = true,
				IsCritPossible = false,
				NoPushLogic = true,
				BulletLaunchPosition = effectPosition
			};

			_hitController.Hit(actor, target, new IntRange(Damage, Damage), hitSettings);
		}
	}
}
