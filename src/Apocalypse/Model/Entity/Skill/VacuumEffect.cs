/*
 * Pulls a target toward the effect position by firing a signal with a travel time and speed.
 * Value1 is the time to reach the center from the edge of the radius, and Value2 is the damage on
 * completion.
 */
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Signals;

namespace Apocalypse.Model.Entity.Skill
{
	public class VacuumEffect : SkillEffect
	{
		private readonly AddVacuumEffectSignal.Trigger _trigger;
		public float TimeToReachCenterFromBound;
		public float DamageOnComplete;

		public VacuumEffect(SkillEffectConfig config, AddVacuumEffectSignal.Trigger trigger) : base(config)
		{
			TimeToReachCenterFromBound = config.Value1;
			DamageOnComplete = config.Value2;

            _trigger = trigger;
		}

		public override void Apply(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			// Casts without a target entity do nothing.
			if (target == null)
				return;

			var skillRange = skill.EffectRadius;
			var distance = WorldPosition.Distance(effectPosition, target.Position.Value);
			// Time scales with distance. For example, radius 10, edge time 2 and a target 5 away
			// give a time of 1 and a speed of 5.
			var distanceRatio = distance/skillRange;
			var time = TimeToReachCenterFromBound*distanceRatio;
			// Speed is constant (radius over edge time), so a target at the center still gets a finite speed.
			var speed = skillRange/TimeToReachCenterFromBound;

			var data = new AddVacuumEffectSignal.Data
			{
                Effect = this,
                Actor = actor,
				Entity = target,
				EffectPosition = effectPosition,
				TimeToReachCenter = time,
				Speed = speed
			};

			_trigger.Fire(data);
		}
	}
}
