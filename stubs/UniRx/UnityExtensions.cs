// Stand-in for UniRx: the Unity side — AddTo, the uGUI event streams and AsyncOperation as an observable.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class DisposableExtensions
    {
        /// <summary>
        /// This stub has no null checks. UniRx throws ArgumentNullException for a null disposable
        /// or a null container. Here a null disposable is added to the collection, and a null
        /// container fails with NullReferenceException.
        /// </summary>
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        // Disposed when the component's GameObject is destroyed.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable =>
            disposable.AddTo(component == null ? null : component.gameObject);

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            ObservableDestroyTrigger.Of(gameObject).Disposables.Add(disposable);
            return disposable;
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button) => Rx.Create<Unit>(observer =>
        {
            UnityAction listener = () => observer.OnNext(Unit.Default);
            button.onClick.AddListener(listener);
            return Disposable.Create(() => button.onClick.RemoveListener(listener));
        });

        // The value streams send the current value first.
        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle) => FromEvent(toggle.onValueChanged, () => toggle.isOn);

        public static IObservable<float> OnValueChangedAsObservable(this Slider slider) => FromEvent(slider.onValueChanged, () => slider.value);

        private static IObservable<T> FromEvent<T>(UnityEvent<T> unityEvent, Func<T> current) => Rx.Create<T>(observer =>
        {
            UnityAction<T> listener = observer.OnNext;
            observer.OnNext(current());
            unityEvent.AddListener(listener);
            return Disposable.Create(() => unityEvent.RemoveListener(listener));
        });
    }

    /// <summary>
    /// UniRx's version is generic over the operation type and takes an optional progress reporter.
    /// This one takes neither and returns the operation as a plain AsyncOperation.
    /// </summary>
    public static class AsyncOperationExtensions
    {
        // Sends the operation once it is done, then ends.
        public static IObservable<AsyncOperation> AsAsyncOperationObservable(this AsyncOperation asyncOperation) =>
            Rx.Select(Rx.Take(Rx.Where(Rx.StartWith(MainThreadDispatcher.Ticks(FrameCountType.Update), Unit.Default), _ => asyncOperation.isDone), 1),
                _ => asyncOperation);
    }
}
