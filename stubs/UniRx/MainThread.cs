// Stand-in for UniRx: Scheduler.MainThread and the hidden dispatcher that runs UniRx's streams on the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    public enum FrameCountType
    {
        Update,
        FixedUpdate
    }

    public static class Scheduler
    {
        public static IScheduler MainThread { get; } = new MainThreadScheduler();
    }

    // Runs its work from the dispatcher's Update once UnityEngine.Time.time reaches the due time.
    internal sealed class MainThreadScheduler : IScheduler
    {
        private static readonly DateTimeOffset Origin = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        private readonly List<(double Due, Action Run)> _queue = new List<(double, Action)>();

        /// <summary>
        /// Now is scaled game time from Time.time added to a fixed origin, so it stands still while
        /// Time.timeScale is 0. UniRx's MainThreadScheduler reports DateTimeOffset.UtcNow instead.
        /// </summary>
        public DateTimeOffset Now => Origin + TimeSpan.FromSeconds(Time.time);

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) => Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            SingleAssignmentDisposable work = new SingleAssignmentDisposable();
            MainThreadDispatcher.Ensure();
            _queue.Add((Time.time + dueTime.TotalSeconds, () =>
            {
                if (!work.IsDisposed)
                {
                    work.Disposable = action(this, state);
                }
            }));
            return work;
        }

        // Called once a frame: runs the work that has come due, earliest first; work scheduled meanwhile waits a frame.
        internal void RunDue()
        {
            double now = Time.time;
            List<(double Due, Action Run)> due = _queue.Where(w => w.Due <= now).OrderBy(w => w.Due).ToList();
            _queue.RemoveAll(w => w.Due <= now);
            foreach (var (_, run) in due)
            {
                try
                {
                    run();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    // A player-loop event: each observer runs in turn; one that throws is logged and dropped, as a failed coroutine would be.
    internal sealed class Ticker<T> : IObservable<T>
    {
        private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();

        public IDisposable Subscribe(IObserver<T> observer)
        {
            _observers.Add(observer);
            return Disposable.Create(() => _observers.Remove(observer));
        }

        internal void Fire(T value)
        {
            foreach (IObserver<T> observer in _observers.ToArray())
            {
                try
                {
                    observer.OnNext(value);
                }
                catch (Exception e)
                {
                    _observers.Remove(observer);
                    Debug.LogException(e);
                }
            }
        }
    }

    // Lives on a DontDestroyOnLoad GameObject made on first use.
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher _instance;

        internal readonly Ticker<Unit> Updates = new Ticker<Unit>();
        internal readonly Ticker<Unit> LateUpdates = new Ticker<Unit>();
        internal readonly Ticker<Unit> FixedUpdates = new Ticker<Unit>();
        internal readonly Ticker<bool> Pauses = new Ticker<bool>();

        internal static MainThreadDispatcher Ensure()
        {
            if (_instance == null)
            {
                GameObject host = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(host);
                _instance = host.AddComponent<MainThreadDispatcher>();
            }
            return _instance;
        }

        internal static IObservable<Unit> Ticks(FrameCountType type) => type == FrameCountType.FixedUpdate ? Ensure().FixedUpdates : Ensure().Updates;

        private void Update()
        {
            ((MainThreadScheduler)Scheduler.MainThread).RunDue();
            Updates.Fire(Unit.Default);
        }

        private void LateUpdate() => LateUpdates.Fire(Unit.Default);

        private void FixedUpdate() => FixedUpdates.Fire(Unit.Default);

        private void OnApplicationPause(bool pause) => Pauses.Fire(pause);
    }
}
