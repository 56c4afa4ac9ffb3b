/*
 * Pushes the target with impulse Value1 from the effect position. It first tells the push
 * controller to ignore push damage for the actor on the current tick.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class PushEffect : SkillEffect
	{
		private readonly PushController _pushController;
		private readonly GameTime _gameTime;
		public float PushImpulse;

		public PushEffect(SkillEffectConfig config, PushController pushController, GameTime gameTime) : base(config)
		{
			PushImpulse = config.Value1;
			_pushController = pushController;
			_gameTime = gameTime;
		}

		public override void Apply(UnitSkill unitSkill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			// Called before Push so that the exemption for this tick is already registered when
			// the push is processed.
			_pushController.IgnorePushDamageThisTime(actor, _gameTime.Tick);
            _pushController.Push(effectPosition.ToVector3(), target, PushImpulse);
        }
	}
}
