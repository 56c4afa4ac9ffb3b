// Stand-in for UniRx: the Observable factories and operators the game calls; most hand on to System.Reactive,
// with UniRx's defaults (time-based work on Scheduler.MainThread, frame-based work on the player loop).
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);

        public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory) => Rx.Defer(observableFactory);

        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, Scheduler.MainThread);

        public static IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler) => Rx.Timer(dueTime, scheduler);

        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, Scheduler.MainThread);

        public static IObservable<long> Interval(TimeSpan period, IScheduler scheduler) => Rx.Interval(period, scheduler);

        // The frame streams count from 0 and start on the frame after the subscription.
        public static IObservable<long> EveryUpdate() => Frames(() => MainThreadDispatcher.Ensure().Updates);

        public static IObservable<long> EveryLateUpdate() => Frames(() => MainThreadDispatcher.Ensure().LateUpdates);

        public static IObservable<long> EveryFixedUpdate() => Frames(() => MainThreadDispatcher.Ensure().FixedUpdates);

        public static IObservable<bool> EveryApplicationPause() => Rx.Defer(() => MainThreadDispatcher.Ensure().Pauses);

        public static IObservable<long> TimerFrame(int dueFrameCount) => TimerFrame(dueFrameCount, FrameCountType.Update);

        public static IObservable<long> IntervalFrame(int periodFrameCount) =>
            Rx.Select(Rx.Where(EveryUpdate(), n => (n + 1) % periodFrameCount == 0), n => (n + 1) / periodFrameCount - 1);

        public static IObservable<Unit> NextFrame() => Rx.Select(TimerFrame(1), _ => Unit.Default);

        // Where `using System;` is also in force System.Reactive's Subscribe wins (this one needs its params form);
        // this serves the files that import only UniRx.
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, params Unit[] none) =>
            ObservableExtensions.Subscribe(source, onNext);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) => Rx.Select(source, selector);

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);

        public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.SkipWhile(source, predicate);

        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);

        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Rx.TakeUntil(source, other);

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);

        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.FirstAsync(source, predicate);

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);

        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds) =>
            Rx.Merge(ImmediateScheduler.Instance, [first, .. seconds]);

        public static IObservable<T> Concat<T>(this IObservable<T> first, params IObservable<T>[] seconds) => Rx.Concat([first, .. seconds]);

        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Throttle(source, dueTime, Scheduler.MainThread);

        public static IObservable<T> Sample<T>(this IObservable<T> source, TimeSpan interval) => Rx.Sample(source, interval, Scheduler.MainThread);

        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, TimeSpan timeSpan, IScheduler scheduler) =>
            Rx.Buffer(source, timeSpan, scheduler);

        public static IObservable<IList<T>> Buffer<T, TWindowBoundary>(this IObservable<T> source, IObservable<TWindowBoundary> windowBoundaries) =>
            Rx.Buffer(source, windowBoundaries);

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, Scheduler.MainThread);

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler) => Rx.Delay(source, dueTime, scheduler);

        public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction) => Rx.Finally(source, finallyAction);

        public static IObservable<T> Repeat<T>(this IObservable<T> source) => Rx.Repeat(source);

        public static IObservable<T> Distinct<T>(this IObservable<T> source) => Rx.Distinct(source);

        // Pairs each value with the one before it, starting from the second value.
        public static IObservable<Pair<T>> Pairwise<T>(this IObservable<T> source) =>
            Rx.Skip(Rx.Select(source.PairWithPrevious(), p => new Pair<T>(p.Item1, p.Item2)), 1);

        // Pairs each value with the one before it; the first value is paired with default(T).
        public static IObservable<Tuple<T, T>> PairWithPrevious<T>(this IObservable<T> source) =>
            Rx.Scan(source, Tuple.Create(default(T), default(T)), (pair, x) => Tuple.Create(pair.Item2, x));

        public static IObservable<TResult> CombineLatest<TLeft, TRight, TResult>(this IObservable<TLeft> left, IObservable<TRight> right,
            Func<TLeft, TRight, TResult> selector) => Rx.CombineLatest(left, right, selector);

        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source) => new ReactiveProperty<T>(source);

        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source) => new ReadOnlyReactiveProperty<T>(source);

        // Drops the value pending when a new one comes; sends it once no new value has come for that many frames.
        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount) =>
            Rx.Throttle(source, _ => TimerFrame(frameCount));

        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) =>
            Rx.SelectMany(source, x => Rx.Select(TimerFrame(frameCount), _ => x));

        public static IObservable<T> DelayFrameSubscription<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType) =>
            Rx.SelectMany(TimerFrame(frameCount, frameCountType), _ => source);

        // Sends the selected value now, then again on each frame where it differs; ends once a destroyed Unity object is the source.
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector)
            where TSource : class => Rx.Create<TProperty>(observer =>
            {
                TProperty current = propertySelector(source);
                observer.OnNext(current);
                return MainThreadDispatcher.Ensure().Updates.Subscribe(_ =>
                {
                    // Only a destroyed Unity object ends the stream. Any other source is held
                    // strongly here and never ends it, whereas UniRx holds such a source by weak
                    // reference and completes once it has been collected.
                    if (source is UnityEngine.Object unityObject && unityObject == null)
                    {
                        observer.OnCompleted();
                        return;
                    }
                    TProperty value = propertySelector(source);
                    if (!EqualityComparer<TProperty>.Default.Equals(value, current))
                    {
                        current = value;
                        observer.OnNext(value);
                    }
                });
            });

        // Sends 0 on the given frame after the subscription, then ends.
        private static IObservable<long> TimerFrame(int dueFrameCount, FrameCountType frameCountType) =>
            Rx.Select(Rx.Take(Rx.Skip(Frames(() => MainThreadDispatcher.Ticks(frameCountType)), Math.Max(0, dueFrameCount - 1)), 1), _ => 0L);

        private static IObservable<long> Frames(Func<IObservable<Unit>> ticks) => Rx.Defer(() =>
        {
            int startFrame = Time.frameCount;
            long count = 0;
            return Rx.Select(Rx.Where(ticks(), _ => Time.frameCount > startFrame), _ => count++);
        });
    }
}
