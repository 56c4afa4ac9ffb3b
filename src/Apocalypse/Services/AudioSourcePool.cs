/*
 * Pools audio-source objects for one-shot sounds and returns each to the pool automatically once
 * its clip length has elapsed. GetObject subscribes the pool to the object's playback-complete
 * stream, and FreeObject drops that subscription, so every checked-out object has at most one live
 * subscription.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services
{
    public class AudioSourcePool : ObjectPool<SoundManager.SoundData, AudioSourcePool.AudioSourceObject, Factory<AudioSourcePool.AudioSourceObject>>
    {
        private readonly Dictionary<AudioSourceObject, IDisposable> _subscriptions = new Dictionary<AudioSourceObject, IDisposable>();

        public AudioSourcePool(Factory<AudioSourceObject> factory) : base(5, 10, factory)
        {
        }

        public override AudioSourceObject GetObject(SoundManager.SoundData state)
        {
            var obj = base.GetObject(state);

            // A leftover subscription from an earlier checkout is disposed first, so a single
            // playback end cannot free the object twice.
            if (_subscriptions.ContainsKey(obj))
            {
                _subscriptions[obj].Dispose();
            }

            _subscriptions[obj] = obj.PlaybackCompleteAsObservable()
                .ProfiledSubscribe(x => { FreeObject(x); }, "AudioSourcePool.PlaybackCompleteAsObservable");

            return obj;
        }

        public override SoundManager.SoundData FreeObject(AudioSourceObject sound)
        {
            var data = base.FreeObject(sound);

            if (_subscriptions.ContainsKey(sound))
            {
                _subscriptions[sound].Dispose();
                _subscriptions.Remove(sound);
            }

            return data;
        }

        /// <summary>
        /// Each object lives on its own game object, which stays inactive while pooled.
        /// </summary>
        public class AudioSourceObject : View.Profiler.ProfiledMonoBehaviour, IReusable<SoundManager.SoundData>
        {
            private AudioSource _audio;
            private ISubject<AudioSourceObject> _playbackComplete;

            public void Init(SoundManager.SoundData state)
            {
                gameObject.SetActive(true);

                _audio.maxDistance = state.FalloffRange;
                // Pitch is drawn around 1 within the absolute variety: a PitchVariety of 0.1 or
                // -0.1 both give a pitch between 0.9 and 1.1.
                _audio.pitch = 1.0f + UnityEngine.Random.Range(-Math.Abs(state.PitchVariety), Math.Abs(state.PitchVariety));
                _audio.spatialBlend = state.SpatialBlend;
                _audio.PlayOneShot(state.SoundClip, state.Volume);
                // Completion is timed by the clip length, not by polling the audio source.
                StartCoroutine(PlaybackCompleteAfterTimeout(state.SoundClip.length));
            }

            public SoundManager.SoundData Free()
            {
                // Stopping coroutines keeps a timer from an earlier play from firing after the
                // object is reused. Returns null rather than the played data.
                StopAllCoroutines();
                gameObject.SetActive(false);
                return null;
            }

            public void Dispose()
            {
                // With the subject cleared, a pending timer emits nothing, and the next
                // PlaybackCompleteAsObservable call creates a fresh subject.
                _playbackComplete = null;
                _audio.Stop();
            }

            protected void Awake()
            {
                _audio = gameObject.AddComponent<AudioSource>();
                _audio.spatialBlend = 1.0f;
                _audio.minDistance = 1.0f;
                _audio.rolloffMode = AudioRolloffMode.Logarithmic;
                gameObject.SetActive(false);
            }

            private System.Collections.IEnumerator PlaybackCompleteAfterTimeout(float length)
            {
                yield return new WaitForSeconds(length);

                _playbackComplete?.OnNext(this);
            }

            public System.IObservable<AudioSourceObject> PlaybackCompleteAsObservable()
            {
                // The subject is created lazily on the first request.
                return (_playbackComplete ?? (_playbackComplete = new Subject<AudioSourceObject>())).AsObservable();
            }
        }
    }
}
