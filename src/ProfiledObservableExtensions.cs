using System;
using System.Reactive;
using Apocalypse.Services.Metrics;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's subscriptions: each handler call is timed by SimpleProfiler under the given name, so
/// the metrics show which stream costs what.
/// </summary>
public static class ProfiledObservableExtensions
{
    public static IDisposable ProfiledSubscribe<T>(this IObservable<T> source, Action<T> onNext, string name)
    {
        return source.Subscribe(Observer.Create<T>(value => SimpleProfiler.Track(() => onNext(value), name)));
    }

    public static IDisposable ProfiledSubscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted, string name)
    {
        return source.Subscribe(Observer.Create<T>(
            value => SimpleProfiler.Track(() => onNext(value), name),
            () => SimpleProfiler.Track(onCompleted, name)));
    }

    /// <summary>
    /// Passes everything on to observer; only its OnNext is timed.
    /// </summary>
    public static IDisposable ProfiledSubscribe<T>(this IObservable<T> source, IObserver<T> observer, string name)
    {
        return source.Subscribe(Observer.Create<T>(
            value => SimpleProfiler.Track(() => observer.OnNext(value), name),
            observer.OnError,
            observer.OnCompleted));
    }

    /// <summary>
    /// Runs onCompleted when the source completes, before the subscribers hear of it.
    /// </summary>
    public static IObservable<T> ProfiledDoOnCompleted<T>(this IObservable<T> source, Action onCompleted, string name)
    {
        return System.Reactive.Linq.Observable.Do(source, value => { }, () => SimpleProfiler.Track(onCompleted, name));
    }

    /// <summary>
    /// Hands each value on from the next Update of the main thread's player loop, so the handler
    /// runs there whatever thread or moment the value came from.
    /// </summary>
    public static IObservable<T> ObserveOnUpdate<T>(this IObservable<T> source)
    {
        return System.Reactive.Linq.Observable.ObserveOn(source, Scheduler.MainThread);
    }

    public static IDisposable SubscribeOnClick(this Button button, Action onClick)
    {
        return button.OnClickAsObservable().ProfiledSubscribe(_ => onClick(), "SubscribeOnClick." + button.name);
    }

    /// <summary>
    /// Binds both ways: the toggle shows the property's value and every click sets the property.
    /// </summary>
    public static IDisposable SubscribeToToggle(this IReactiveProperty<bool> property, Toggle toggle)
    {
        return new CompositeDisposable
        {
            property.ProfiledSubscribe(value => toggle.isOn = value, "SubscribeToToggle.Property"),
            toggle.OnValueChangedAsObservable().ProfiledSubscribe(value => property.Value = value, "SubscribeToToggle.Toggle"),
        };
    }
}
