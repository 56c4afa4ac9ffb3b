/*
 * Throws a harpoon from the actor toward the aimed point by firing a signal that carries speed
 * (Value1), hook size (Value2) and damage (Value3). The signal's listeners carry out the flight
 * and the hit.
 */
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Signals;

namespace Apocalypse.Model.Entity.Skill
{
	public class HarpoonEffect : SkillEffect
	{
		public float Speed;
		public float HookSize;
        public float Damage;

        private readonly AddHarpoonEffectSignal.Trigger _trigger;

        public HarpoonEffect(SkillEffectConfig config, AddHarpoonEffectSignal.Trigger trigger) : base(config)
		{
			Speed = config.Value1;
			HookSize = config.Value2;
		    Damage = config.Value3;

            _trigger = trigger;
		}

		public override void Apply(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			// The effect fires only when no target entity was picked, that is, on a ground-aimed
			// cast.
			if (target != null)
				return; 

			var mouseDirection = effectPosition - actor.Position.Value;
			// The endpoint is always EffectRadius away from the actor along the aim direction. For
			// example, an actor at (0,0) aiming at (3,4) with radius 10 gives (6,8).
			var targetPoint = actor.Position.Value + (mouseDirection.Normalized * skill.EffectRadius);

			var data = new AddHarpoonEffectSignal.Data
			{
			    Actor = actor, 
                TargetPoint = targetPoint, 
                Speed = Speed,
                Damage = Damage,
                HookSize = HookSize
			};

			_trigger.Fire(data);
		}
	}
}
