/*
 * Keeps a UI element placed on a canvas in one of three ways: over a world point projected through
 * the camera each LateUpdate, over a reactive world position that keeps updating that point, or at
 * a fixed fraction of the canvas size. Initialize must supply the canvas and camera first, and the
 * tracking, following and screen-position methods each cancel the previous mode. A hide timer can
 * close the element after a delay; Hide deactivates it and announces it through OnHide.
 */
using System;
using Apocalypse.Model;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UIDynamicObject : ProfiledMonoBehaviour
    {
        /// <summary>
        /// Emits this instance each time Hide runs, including the Hide called during destroy.
        /// </summary>
        public readonly ISubject<UIDynamicObject> OnHide = new Subject<UIDynamicObject>();

        /// <summary>
        /// World point projected in OnLateUpdate; null leaves the position alone.
        /// </summary>
        protected Vector3? FollowedPosition;
        /// <summary>
        /// Offset in canvas units, added after projection; it persists until an overload that takes
        /// one sets it.
        /// </summary>
        protected Vector2 ScreenOffset;

        private Camera _camera;
        private RectTransform _canvas;

        private IDisposable _hideTimeout;
        private RectTransform _rectTransformRef;

        private IDisposable _trackedPosition;

        protected virtual void Awake()
        {
            LateUpdate = OnLateUpdate;
        }

        protected RectTransform RectTransformRef
        {
            // Looks up the RectTransform once on first use and reuses it.
            get { return _rectTransformRef ?? (_rectTransformRef = GetComponent<RectTransform>()); }
        }

        [Inject]
        public void Initialize(
            Canvas canvas,
            Camera camera)
        {
            _canvas = canvas.GetComponent<RectTransform>();
            _camera = camera;
        }

        /// <summary>
        /// Sets the screen offset and tracks with no world offset.
        /// </summary>
        public void TrackPosition(
            ReactiveProperty<WorldPosition> positionProperty,
            Vector2 screenOffset)
        {
            ScreenOffset = screenOffset;
            TrackPosition(positionProperty, Vector3.zero);
        }

        public void TrackPosition(
            ReactiveProperty<WorldPosition> positionProperty,
            Vector3 worldOffset,
            Vector2 screenOffset)
        {
            ScreenOffset = screenOffset;
            TrackPosition(positionProperty, worldOffset);
        }

        /// <summary>
        /// Keeps the current ScreenOffset. Each new position from the property, plus worldOffset,
        /// becomes the followed point; the element moves on the next LateUpdate, not inside the
        /// subscription.
        /// </summary>
        public void TrackPosition(
            ReactiveProperty<WorldPosition> positionProperty,
            Vector3 worldOffset)
        {
            if (_trackedPosition != null)
            {
                _trackedPosition.Dispose();
            }
            _trackedPosition = positionProperty.ObserveOnUpdate()
                .ProfiledSubscribe(position => FollowedPosition = position.ToVector3() + worldOffset, "UIDynamicObject.TrackPosition");
        }


        /// <summary>
        /// Stops tracking and clears the followed point so LateUpdate does not override this
        /// placement. Example: canvas 800 x 600 and (0.5, 0.25) gives anchored position (400, 150).
        /// </summary>
        public void SetScreenPosition(
            Vector2 relativeScreenPosition)
        {
            if (_trackedPosition != null)
            {
                _trackedPosition.Dispose();
            }

            FollowedPosition = null;
            RectTransformRef.anchoredPosition = new Vector2(
                _canvas.sizeDelta.x * relativeScreenPosition.x,
                _canvas.sizeDelta.y * relativeScreenPosition.y);
        }

        protected virtual void OnLateUpdate()
        {
            if (FollowedPosition != null)
            {
                RectTransformRef.anchoredPosition =
                    WorldToCanvasPosition(_canvas, _camera, FollowedPosition.Value, ScreenOffset);
            }
        }

        /// <summary>
        /// Scales viewport coordinates (0..1) to the canvas size, then shifts them to be relative
        /// to the canvas pivot. Example: canvas 1920 x 1080, pivot (0.5, 0.5) and viewport (0.75,
        /// 0.5) give (1440, 540) minus (960, 540) = (480, 0), and then the offset is added.
        /// </summary>
        private static Vector2 WorldToCanvasPosition(
            RectTransform canvas,
            Camera camera,
            Vector3 position,
            Vector2 offset)
        {
            Vector2 screenPosition = camera.WorldToViewportPoint(position);
            screenPosition.x *= canvas.sizeDelta.x;
            screenPosition.y *= canvas.sizeDelta.y;
            screenPosition.x -= canvas.sizeDelta.x * canvas.pivot.x;
            screenPosition.y -= canvas.sizeDelta.y * canvas.pivot.y;
            screenPosition.x += offset.x;
            screenPosition.y += offset.y;

            return screenPosition;
        }

        public void FollowPosition(
            Vector3 position,
            Vector2 screenOffset)
        {
            ScreenOffset = screenOffset;
            FollowPosition(position);
        }

        /// <summary>
        /// Stops tracking and pins a fixed world point. The point is still re-projected every
        /// frame, so the element stays over it as the camera moves.
        /// </summary>
        public void FollowPosition(
            Vector3 position)
        {
            if (_trackedPosition != null)
            {
                _trackedPosition.Dispose();
            }
            FollowedPosition = position;
        }

        /// <summary>
        /// Replaces any pending timer. A positive time schedules Hide on the main thread, bound to
        /// this object's lifetime; zero or less only cancels.
        /// </summary>
        public void ResetHideTimeout(float hideTimeoutSeconds)
        {
            if (_hideTimeout != null)
            {
                _hideTimeout.Dispose();
            }

            if (hideTimeoutSeconds > 0)
            {
                _hideTimeout = Observable.Timer(TimeSpan.FromSeconds(hideTimeoutSeconds), Scheduler.MainThread)
                    .ProfiledSubscribe(_ => Hide(), "UIDynamicObject.ResetHideTimeout").AddTo(this);
            }
            else
            {
                _hideTimeout = null;
            }
        }

        /// <summary>
        /// Stops tracking and the timer before deactivating, then notifies subscribers.
        /// </summary>
        public virtual void Hide()
        {
            if (_trackedPosition != null)
            {
                _trackedPosition.Dispose();
            }

            if (_hideTimeout != null)
            {
                _hideTimeout.Dispose();
                _hideTimeout = null;
            }

            _trackedPosition = null;
            gameObject.SetActive(false);
            OnHide.OnNext(this);
        }

        /// <summary>
        /// Cancels a pending hide but does not restart tracking.
        /// </summary>
        public virtual void Show()
        {
            if (_hideTimeout != null)
            {
                _hideTimeout.Dispose();
                _hideTimeout = null;
            }
            gameObject.SetActive(true);
        }


        /// <summary>
        /// Hides first, so OnHide fires, and then drops the injected references.
        /// </summary>
        protected virtual void Cleanup()
        {
            Hide();
            _canvas = null;
            _camera = null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Cleanup();
        }
    }
}
