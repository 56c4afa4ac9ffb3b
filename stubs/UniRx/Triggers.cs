// Stand-in for UniRx.Triggers: components that turn Unity messages on their GameObject into streams.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        /// <summary>
        /// A null component throws here, unlike UniRx, which returns an empty stream for a null
        /// component or GameObject.
        /// </summary>
        public static IObservable<PointerEventData> OnPointerClickAsObservable(this UIBehaviour component) =>
            Of<ObservablePointerClickTrigger>(component.gameObject).Stream;

        public static IObservable<PointerEventData> OnPointerDownAsObservable(this UIBehaviour component) =>
            Of<ObservablePointerDownTrigger>(component.gameObject).Stream;

        /// <summary>
        /// A null GameObject throws here too, where UniRx gives an empty stream.
        /// </summary>
        public static IObservable<Unit> OnEnableAsObservable(this GameObject gameObject) => Of<ObservableEnableTrigger>(gameObject).Stream;

        internal static T Of<T>(GameObject gameObject) where T : Component
        {
            T trigger = gameObject.GetComponent<T>();
            return trigger == null ? gameObject.AddComponent<T>() : trigger;
        }
    }

    // Sends its stream's values from a Unity message and ends it when the GameObject is destroyed.
    public abstract class ObservableTriggerBase<T> : MonoBehaviour
    {
        private readonly Subject<T> _subject = new Subject<T>();

        internal IObservable<T> Stream => _subject;

        protected void Send(T value) => _subject.OnNext(value);

        private void OnDestroy() => _subject.OnCompleted();
    }

    public class ObservablePointerClickTrigger : ObservableTriggerBase<PointerEventData>, IPointerClickHandler
    {
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) => Send(eventData);
    }

    public class ObservablePointerDownTrigger : ObservableTriggerBase<PointerEventData>, IPointerDownHandler
    {
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) => Send(eventData);
    }

    public class ObservableEnableTrigger : ObservableTriggerBase<Unit>
    {
        private void OnEnable() => Send(Unit.Default);
    }

    // Holds what AddTo ties to its GameObject and disposes it when the GameObject is destroyed.
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly CompositeDisposable Disposables = new CompositeDisposable();

        internal static ObservableDestroyTrigger Of(GameObject gameObject) => ObservableTriggerExtensions.Of<ObservableDestroyTrigger>(gameObject);

        private void OnDestroy() => Disposables.Dispose();
    }
}
