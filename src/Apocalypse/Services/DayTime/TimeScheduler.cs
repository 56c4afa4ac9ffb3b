/*
 * Runs callbacks at game hours by subscribing to the merged Days and Hours streams of the world's
 * game time. ScheduleEveryDayAt keeps a lasting subscription that runs its action at most once per
 * day when the hour matches. ScheduleAt runs its action once, one fixed-update frame after the
 * hour first matches, and then removes its own subscription. Both throw outside debug core mode,
 * and all subscriptions live in a composite that Dispose clears.
 */
using System;
using Apocalypse.Model;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Apocalypse.Services.DayTime
{
    public class TimeScheduler : IDisposable
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly GameTime _gameTime;

        [Inject]
        public TimeScheduler(World world)
        {
            _gameTime = world.GameTime;
        }

        public void Dispose()
        {
            _disposables.Clear();
        }

        public void ScheduleEveryDayAt(int dayHours, Action action)
        {
            if (!DebugData.IsDebugCoreMode) {
                throw new NotImplementedException("time scheduler is not implemented for network game");
            }
            var scheduled = new ScheduleInfo {
                Hours = dayHours,
                Action = action
            };

            // Merging the two streams lets a change of either the day or the hour trigger the
            // check.
            var observableDays = _gameTime.Days.Merge(_gameTime.Hours);
            observableDays
                .ProfiledSubscribe(
                    _ => {
                        RepeatEveryDay(scheduled);
                    },
                    "TimeScheduler.1")
                .AddTo(_disposables);
        }

        public void ScheduleAt(int dayHours, Action action)
        {
            if (!DebugData.IsDebugCoreMode) {
                throw new NotImplementedException("time scheduler is not implemented for network game");
            }
            var observableDays = _gameTime.Days.Merge(_gameTime.Hours);
            // Declared before it is assigned so that the Finally callback can remove this
            // subscription from the composite once it ends.
            IDisposable disposable = null;
            disposable = observableDays
                .First((x) => _gameTime.Hours.Value == dayHours)
                .DelayFrameSubscription(1, FrameCountType.FixedUpdate)
                .Finally(() => { _disposables.Remove(disposable); })
                .ProfiledSubscribe(
                    days => {
                        action.Invoke();
                    },
                    "TimeScheduler.ScheduleAt")
                .AddTo(_disposables);
        }

        private void RepeatEveryDay(ScheduleInfo info)
        {
            // DayWhenExecuted blocks a second run on the same day, because both day and hour
            // emissions can arrive while the hour matches. For example, with Hours = 6, an
            // emission at day 3 hour 6 runs the action and stores 3, and a later emission still at
            // day 3 hour 6 is skipped.
            if (info.DayWhenExecuted != _gameTime.Days.Value && info.Hours == _gameTime.Hours.Value) {
                info.Action.Invoke();
                info.DayWhenExecuted = _gameTime.Days.Value;
            }
        }
    }
}
