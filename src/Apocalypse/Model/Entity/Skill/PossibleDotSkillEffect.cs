/*
 * Base for effects that either apply once or repeat at a fixed period. The constructor keeps the
 * period and the total time in the same units as the game's tick time. Zenject's inject method
 * then converts them to whole ticks. Apply either runs the effect immediately, or runs it now and
 * schedules the remaining repeats on the tick scheduler.
 */
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public abstract class PossibleDotSkillEffect : SkillEffect
	{
		private readonly float _timePeriod;
		private readonly float _totalEffectTime;

		public int PeriodTimeTicks;
		public int TotalTimeTicks;
		private TickScheduler _tickScheduler;
		private GameTime _gameTime;

		public abstract void ApplyWithPossibleDotEffect(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition);

		protected PossibleDotSkillEffect(float timePeriod, float totalEffectTime, SkillEffectConfig config) : base(config)
		{
			_timePeriod = timePeriod;
			_totalEffectTime = totalEffectTime;
		}

		[Zenject.Inject]
		private void Inject(GameTime gameTime, TickScheduler tickScheduler)
		{
			// The division truncates. With a tick time of 0.5, a period of 1.5 gives 3 ticks and a
			// total of 6 gives 12. A period shorter than one tick becomes 0 and makes the effect a
			// single application.
			PeriodTimeTicks = (int) (_timePeriod/gameTime.ConstantTickTime);
			TotalTimeTicks = (int) (_totalEffectTime/gameTime.ConstantTickTime);
			_tickScheduler = tickScheduler;
			_gameTime = gameTime;
		}

		public override void Apply(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			// Before Inject runs, both counts are 0, so the effect would apply only once.
			if (PeriodTimeTicks == 0)
				ApplyWithPossibleDotEffect(skill, actor, target, effectPosition);
			else
			{
				// The count includes the immediate application. A period of 3 and a total of 12
				// ticks give 4 applications, at +0, +3, +6 and +9. If the total is shorter than
				// one period, the count is 0 and nothing is applied at all.
				var numberOfScheduledEffects = TotalTimeTicks/PeriodTimeTicks;

				if (numberOfScheduledEffects > 0)
				{
					ApplyWithPossibleDotEffect(skill, actor, target, effectPosition);

					for (var iScheduledEffect = 1; iScheduledEffect < numberOfScheduledEffects; iScheduledEffect++)
					{
						var timeToDelayUntilNextDotTick = iScheduledEffect * PeriodTimeTicks;

						// Each scheduled call reuses the arguments captured now, including the
						// original effect position.
						_tickScheduler.ScheduleAtTick(_gameTime.Tick + timeToDelayUntilNextDotTick,
							() => { ApplyWithPossibleDotEffect(skill, actor, target, effectPosition); });
					}
				}
			}
		}
	}
}
