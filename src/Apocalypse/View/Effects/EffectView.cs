/*
 * Base behaviour for pooled effect views. Init activates the object at a position and can play a
 * 3D sound through the injected SoundManager, while Free deactivates it and drops any visibility
 * binding. Completion goes out through a subject created lazily; it fires when CompleteNow is
 * called directly, when a coroutine timeout ends, or on destroy, and EffectPool listens for it.
 * BindToVisiblity keeps the child particle and trail renderers in step with a unit's
 * IsVisibleForLocalPlayer value.
 */
using System;
using System.Collections;
using Apocalypse.Services;
using UnityEngine;
using UniRx;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using Zenject;

namespace Apocalypse.View.Effects
{ 
    public class EffectView : ProfiledMonoBehaviour
    {       
        [SerializeField]
        protected int ResourcePreloadAmount;

        [SerializeField]
        protected SoundManager.SoundData SoundData;
        
        public int PreloadAmount => ResourcePreloadAmount;
        public string ResourceId { get; protected set; }
        
        private ISubject<Unit> _effectComplete;
        private SoundManager _soundManager;
        private IDisposable _visibility;

        public virtual void Free()
        {
            gameObject.SetActive(false);
            
            // Disposing the visibility subscription stops the effect from toggling renderers while
            // it is inactive.
            _visibility?.Dispose();
            _visibility = null;
        }

        protected virtual void Init(string resourceId, Vector3 position, bool withSound = true)
        {           
            ResourceId = resourceId;
            transform.localPosition = position;

            gameObject.SetActive(true);
            if (withSound)
            {
                // The sound uses the world position, read after the local position has been set.
                PlaySound(transform.position);
            }
        }
        
        protected void PlaySound(Vector3 point)
        {
            if (SoundData.SoundClip != null)
            {
                _soundManager.PlaySound3D(SoundData, point);
            }
        }

        [Inject]
        public void Contstruct(SoundManager soundManager)
        {
            _soundManager = soundManager;
        }

        public IObservable<Unit> OnEffectCompleteAsObservable()
        {
            // The subject is created on the first request; until then CompleteNow has no one to
            // notify and does nothing.
            return (_effectComplete ?? (_effectComplete = new Subject<Unit>())).AsObservable();
        }

        public void CompleteNow()
        {         
            _effectComplete?.OnNext(Unit.Default);
        }

        protected void CompleteAfterTimeout(float seconds)
        {
            // The timeout runs as a coroutine on this component, so deactivating the object in
            // Free, or calling StopAllCoroutines in OnDestroy, halts it before it completes.
            StartCoroutine(TimeoutComplete(seconds));
        }
        
        private IEnumerator TimeoutComplete(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            CompleteNow();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            _visibility?.Dispose();
            _visibility = null;
            
            // Stopping coroutines first keeps a pending timeout from calling CompleteNow again;
            // completion is then signalled once so listeners learn the effect is gone.
            StopAllCoroutines();
            
            CompleteNow();
            _effectComplete = null;
        }

        protected void BindToVisiblity(Apocalypse.Model.Entity.Unit unit)
        {
            // Rebinding replaces any earlier subscription; a null unit leaves the renderers in
            // whatever state they were last set to.
            _visibility?.Dispose();
            _visibility = null;
            
            if (unit == null)
            {
                return;
            }
            
            _visibility = unit.IsVisibleForLocalPlayer
                .ObserveOnUpdate()
                .ProfiledSubscribe(isVisible =>
                {
                    // Renderers are looked up again on every visibility change, so children added
                    // after binding are covered; this overload skips inactive children.
                    var particleSystemRenderers = GetComponentsInChildren<ParticleSystemRenderer>();

                    foreach (var ps in particleSystemRenderers)
                    {
                        ps.enabled = isVisible;
                    }

                    var trails = GetComponentsInChildren<TrailRenderer>();

                    foreach (var trail in trails)
                    {
                        trail.enabled = isVisible;
                    }
                }, "EffectView.ObserveVisibility");
        }
    }
}
