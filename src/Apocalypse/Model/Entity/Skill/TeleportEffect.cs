/*
 * Moves the actor to the effect position using the navigation tools and model. The mask is fixed
 * to Ground instead of taken from the config.
 */
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class TeleportEffect : SkillEffect
	{
		private readonly NavigationTools _navTools;
		private readonly NavModel _navModel;

		public TeleportEffect(SkillEffectConfig config, NavigationTools navTools, NavModel navModel) : base(config, EntityMask.Ground)
		{
			_navTools = navTools;
			_navModel = navModel;
		}

		public override void Apply(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			// The target is not used. Only the actor moves.
			actor.MoveTo(effectPosition, _navTools, _navModel);
		}
	}
}
