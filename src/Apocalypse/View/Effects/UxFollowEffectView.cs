/*
 * A pooled UX effect that follows a reactive world position. Init subscribes to the model so that
 * every change moves the view, restarts its particles and activates it. Free drops the model and
 * subscriptions, then hides at once or after the particles' duration. FadeOut tweens the alpha of
 * a per-object material copy to zero, then hides. Hide deactivates the view and reports it through
 * OnHideAsObservable. SetPosition writes into the shared model, which moves this view through its
 * own subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI.Tween;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class UxFollowEffectView : ProfiledMonoBehaviour, ISkinResource<ReactiveProperty<WorldPosition>>
    {
        public int PreloadAmount { get { return ResourcePreloadAmount;} }

        [SerializeField] 
        protected int ResourcePreloadAmount;

        public string ResourceId { get; private set; }

        /// <summary>
        /// Subscription that moves the view with the model; it is replaced on each Init and dropped
        /// in Free.
        /// </summary>
        private IDisposable _disposable;
        private ParticleSystem _particleSystem;
        private float? _lockedHeading;
        /// <summary>
        /// Created on the first OnHideAsObservable call; before that, Hide notifies nobody.
        /// </summary>
        private ISubject<UxFollowEffectView> _onHide;
        private IDisposable _fadeOutAnimation;
        /// <summary>
        /// Reading renderer.material gives this renderer its own material instance. Fades therefore
        /// change only this object, and the copy has to be destroyed by hand in OnDestroy.
        /// </summary>
        private Material _materialClone;
        private ReactiveProperty<WorldPosition> _model;

        protected void Awake()
        {
            var renderer = GetComponentInChildren<Renderer>();
            if (renderer != null)
            {
                _materialClone = renderer.material;
            }
        }

        public void Init(string resourceId, ReactiveProperty<WorldPosition> model)
        {
            _model = model;
            ResourceId = resourceId;

            // A deactivation timeout left over from an earlier use must not hide this one.
            StopAllCoroutines();

            if (_disposable != null)
            {
                // Drops the previous model's subscription, so an old position source can no longer
                // move a reused view.
                _disposable.Dispose();
                _disposable = null;
            }

            _disposable = model.ObserveOnUpdate().ProfiledSubscribe(RefreshPosition, "UxFollowEffectView");

            _particleSystem = GetComponentInChildren<ParticleSystem>();
            if (_particleSystem != null)
            {
                _particleSystem.Stop(true);
                _particleSystem.Play(true);
            }

            // Places the view at the model's current value before it becomes visible.
            RefreshPosition(model.Value);

            gameObject.SetActive(true);
        }

        protected void RefreshPosition(WorldPosition position)
        {
            transform.localPosition = position.ToVector3();
        }

        public void Free()
        {
            _lockedHeading = null;
            _model = null;

            if (_disposable != null)
            {
                _disposable.Dispose();
                _disposable = null;
            }

            if (_fadeOutAnimation != null)
            {
                _fadeOutAnimation.Dispose();
                _fadeOutAnimation = null;
            }

            if (_particleSystem != null)
            {
                _particleSystem.Stop(true);
                // Object needs to be active for deallocation timeout to work
                gameObject.SetActive(true);
                // Emission stops, but live particles get one main duration to finish before the
                // view hides.
                StartCoroutine(DeactivateAfterTimeout(_particleSystem.main.duration));
            }
            else
            {
                // With no particle system there is nothing to wait for, so the view hides
                // immediately.
                Hide();
            }
        }

        public void SetHeading(float heading)
        {
            _lockedHeading = heading;
            // The heading is converted to a rotation and applied straight away; Free clears the
            // stored value but does not reset the rotation.
            transform.rotation = _lockedHeading.Value.RotationFromHeading();
        }

        private IEnumerator DeactivateAfterTimeout(float duration)
        {
            yield return new WaitForSeconds(duration);
            Hide();
        }

        private void Hide()
        {
            // Guards against double hiding: once the view is inactive, later calls from the
            // coroutine or from fade completion return without notifying again.
            if (!isActiveAndEnabled)
            {
                return;
            }

            gameObject.SetActive(false);

            if (_fadeOutAnimation != null)
            {
                _fadeOutAnimation.Dispose();
                _fadeOutAnimation = null;
            }

            if (_onHide != null)
            {
                _onHide.OnNext(this);
            }
        }

        public void FadeOut(float time)
        {
            if (_materialClone == null)
            {
                Hide();
                return;
            }

            // Alpha is reset to 1 first, so every fade starts fully opaque even if an earlier fade
            // was cut short.
            var originalColor = _materialClone.GetColor("_Color");
            _materialClone.SetColor("_Color", new Color(originalColor.r, originalColor.g, originalColor.b, 1));

            // A running fade is cancelled, so two tweens never fight over the colour.
            if (_fadeOutAnimation != null)
            {
                _fadeOutAnimation.Dispose();
            }

            // Alpha falls linearly from 1 to 0 over time seconds; with time 0.5 it is 0.5 at
            // 0.25s. On completion the view hides.
            _fadeOutAnimation = TweenAnimation.TweenFloat(1, 0, time, TweenAnimation.Easing.Linear).ProfiledSubscribe(alpha =>
            {
                _materialClone.SetColor("_Color", new Color(originalColor.r, originalColor.g, originalColor.b, alpha));
            }, Hide, "UxFollowEffectView.FadeOut");
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_materialClone != null)
            {
                Destroy(_materialClone);
            }

            // Free also disposes the model subscription and any fade still running.
            Free();
        }

        public IObservable<UxFollowEffectView> OnHideAsObservable()
        {
            // The subject is created lazily and then reused, so every subscriber shares the same
            // stream of hide events.
            return (_onHide ?? (_onHide = new Subject<UxFollowEffectView>())).AsObservable();
        }

        public void SetPosition(WorldPosition position)
        {
            // After Free the model is null and this does nothing. Otherwise the new value reaches
            // every observer of the shared property, including this view's Init subscription.
            if (_model != null)
            {
                _model.Value = position;
            }
        }
    }
}
