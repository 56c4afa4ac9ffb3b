/*
 * Applies an effect once when no period is configured, or repeatedly every period across the
 * duration. Tick counts come from the game's constant tick time at injection.
 */
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Zenject;

namespace Apocalypse.Model
{
    public abstract class PossibleDotEffectPowerup : AbstractPowerup
    {
        private int _totalTimeTicks;
        private int _periodTimeTicks;
        private TickScheduler _tickScheduler;
        private GameTime _gameTime;
        private Unit _unit;

        public abstract float ApplyWithPossibleDotEffect(Unit unit);

        protected PossibleDotEffectPowerup(PowerupConfig config) : base(config)
        {
        }

        [Inject]
        private void Inject(GameTime gameTime, TickScheduler tickScheduler)
        {
            // Seconds become whole ticks by truncation. Injection must happen before Apply,
            // because zero period ticks lead to a single application.
            _totalTimeTicks = (int) (Duration / gameTime.ConstantTickTime);
            _periodTimeTicks = (int) (DotEffectPeriod / gameTime.ConstantTickTime);
            _tickScheduler = tickScheduler;
            _gameTime = gameTime;
        }

        public sealed override float Apply(Unit unit)
        {
            _unit = unit;
            if (_periodTimeTicks == 0)
            {
                return ApplyWithPossibleDotEffect(unit);
            }

            // Duration 5 s, period 1 s and tick 0.1 s give 50 and 10 ticks, so 5 applications: one
            // now and four scheduled at +10, +20, +30 and +40 ticks. A duration shorter than the
            // period applies nothing.
            var numberOfApplications = _totalTimeTicks/_periodTimeTicks;
            if (numberOfApplications > 0)
            {
                ScheduleDotEffect(_gameTime.Tick, numberOfApplications);
                return ApplyWithPossibleDotEffect(unit);
            }

            return 0;
        }

        public override void Extend(float duration)
        {
            if(_periodTimeTicks != 0)
                _totalTimeTicks += (int) (duration / _gameTime.ConstantTickTime);
            base.Extend(duration);
        }

        private void ScheduleDotEffect(int startTick, int numberOfApplications)
        {
            for (var i = 1; i < numberOfApplications; i++)
            {
                var periodOffset = i*_periodTimeTicks;
                _tickScheduler.ScheduleAtTick(startTick + periodOffset,
                    () =>
                    {
                        // Reads _unit when the tick fires, so the unit from the latest Apply
                        // receives it.
                        ApplyWithPossibleDotEffect(_unit);
                    });
            }
        }
    }
}
