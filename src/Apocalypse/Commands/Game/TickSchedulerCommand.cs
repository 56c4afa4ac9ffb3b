/*
 * Each step runs every action the scheduler holds for the current game tick, then clears that
 * tick's list. The check, the calls and the clearing all happen under the scheduler's lock object.
 */
using Apocalypse.Model;
using Zenject;

namespace Apocalypse.Commands.Game
{
    public class TickSchedulerCommand : GameCommand
    {
        private readonly TickScheduler _scheduler;
        private readonly GameTime _time;

        public TickSchedulerCommand(TickScheduler scheduler, GameTime time)
        {
            _scheduler = scheduler;
            _time = time;
        }

        public override void Dispose()
        {}

        protected override GameCommandStatus PerformStep()
        {
            var tick = _time.Tick;
            lock (_scheduler.GetThreadLocker())
            {
                if (_scheduler.IsThereActionsFor(tick))
                {
                    var actions = _scheduler.GetActionsFor(tick);
                    for (var i = 0; i < actions.Count; i++)
                    {
                        var action = actions[i];
                        action();
                    }
                    // Clearing right after running means each tick's actions run only once. It
                    // uses the tick value read before the lock was taken.
                    _scheduler.ClearActionsFor(tick);
                }
            }
            return GameCommandStatus.InProgress;
        }

        public class Factory : Factory<TickSchedulerCommand>
        {}
    }
}
