/*
 * Each time the component is enabled, plays the configured clip as a 3D sound at the object's
 * current position through the injected SoundManager, passing volume, falloff range and pitch
 * variation as SoundData.
 */
using Apocalypse;
using Apocalypse.Services;
using Apocalypse.View.Profiler;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Utils
{
    public class DetachableAudioSource : ProfiledMonoBehaviour
    {
        [Range(0, 1)]
        [SerializeField]
        protected float Volume = 1;

        [SerializeField]
        protected float FalloffRange = 10;

        [SerializeField]
        protected float PitchVariety = 0;

        [SerializeField]
        protected AudioClip Sound;

        private SoundManager _soundManager;
        
        protected void OnEnable()
        {
            // If OnEnable runs before Construct has injected the manager, no sound plays for that
            // enable.
            if (_soundManager != null)
            {
                _soundManager.PlaySound3D(new SoundManager.SoundData{
                    FalloffRange = FalloffRange,
                    SoundClip = Sound,
                    Volume = Volume,
                    PitchVariety = PitchVariety},
                    transform.position);
            }
        }

        [Inject]
        public void Construct(SoundManager soundManager)
        {
            _soundManager = soundManager;
        }
    }
}
