/*
 * Deals a fixed amount of damage through the hit controller, once or repeated by the
 * PossibleDotSkillEffect base, with Value2 as the period and Value3 as the total time.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Data;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class DamageEffect : PossibleDotSkillEffect
	{
		private readonly HitController _hitController;
		public int Damage;

		public DamageEffect(SkillEffectConfig config, HitController hitController) : base(config.Value2, config.Value3, config)
		{
			_hitController = hitController;
			// The cast truncates, so a Value1 of 12.9 gives 12 damage.
			Damage = (int) config.Value1;
		}

		public override void ApplyWithPossibleDotEffect(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			// Armor still applies, but dodge, crits and push are turned off for this hit.
			var hitSettings = new HitSettings {
				IgnorArmor = false,
				IgnorDodge = true,
				IsCritPossible = false,
				NoPushLogic = true,
				BulletLaunchPosition = effectPosition
			};

			// Min and max are equal, so every application uses the same amount.
			_hitController.Hit(actor, target, new IntRange(Damage, Damage), hitSettings);
		}
	}
}
