/*
 * Places one on-screen marker for each event group, pooled so that markers are reused. Init pins
 * the marker above the event's position and follows the group's lifetime value. Each change in
 * that value feeds the hide timeout inherited from the base class. Free undoes Init and hands the
 * group back to the pool. Cleanup runs the same teardown when the base class cleans up.
 */
using System;
using Apocalypse.Data;
using Apocalypse.Services.Events;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UIEventMarker : UIDynamicObject, IReusable<EventGroup>
    {
        public class Factory : Factory<UIEventMarker> {}

        public class Pool : ObjectPoolWithContainer<EventGroup, UIEventMarker, Factory>
        {
            /// <summary>
            /// New markers are parented under the effect root's EventMarkers transform.
            /// </summary>
            public Pool(Factory factory, Entity.EffectRootView rootView) : base(5, 10, factory, rootView.EventMarkers)
            {
            }
        }

        EventGroup _state;

        /// <summary>
        /// Subscription to the group's lifetime; it is disposed in Free and Cleanup so a pooled
        /// marker stops tracking its old group.
        /// </summary>
        private IDisposable _lifetimeDisposable;
        private float _lifetime;

        public void Dispose()
        {
            Destroy(gameObject);
        }

        protected override void Cleanup()
        {
            _state = null;
            if (_lifetimeDisposable != null)
            {
                _lifetimeDisposable.Dispose();
                _lifetimeDisposable = null;
            }
            base.Cleanup();
        }

        public void Init(EventGroup state)
        {
            _state = state;
            TrackPosition(state.Position, Vector3.up * 0.25f);

            // Starts from zero, so the first delta equals the first lifetime value; e.g. values
            // 1.5 then 2.0 give deltas 1.5 then 0.5.
            _lifetime = 0;
            _lifetimeDisposable = state.Lifetime.ObserveOnUpdate().ProfiledSubscribe(
                lifetime =>
                {
                    var delta = lifetime - _lifetime;
                    _lifetime = lifetime;
                    ResetHideTimeout(delta);
                }, "UIEventMarker.Lifetime");
            gameObject.SetActive(true);
        }

        public EventGroup Free()
        {
            // Free returns the group that was tracked and leaves the marker inactive, ready for
            // another Init.
            Hide();
            var state = _state;
            _state = null;
            if (_lifetimeDisposable != null)
            {
                _lifetimeDisposable.Dispose();
                _lifetimeDisposable = null;
            }
            gameObject.SetActive(false);
            return state;
        }
    }
}
