/*
 * Owns the music on/off switch and plays pooled one-shot sounds. IsMusicOn starts from the saved
 * player setting, falling back to GameSettings.PlayMusic. Each change, one frame later, sets the
 * mixer's volume parameter and saves the value back. Playing a sound takes an object from
 * AudioSourcePool, set up from SoundData, and moves it to the given point.
 */
using System;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Settings;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace Apocalypse.Services
{
    public class SoundManager
    {
        private const string MasterVolumeParam = "Music Volume";

        public readonly BoolReactiveProperty IsMusicOn = new BoolReactiveProperty(false);

        private readonly AudioMixer _mixer;
        private readonly AudioSourcePool _soundPool;
        private readonly IPlayerSettings _playerSettings;

        [Inject]
        public SoundManager(AudioMixer mainMixer, AudioSourcePool soundPool, IPlayerSettings playerSettings, GameSettings gameSettings)
        {
            _mixer = mainMixer;
            _soundPool = soundPool;
            _playerSettings = playerSettings;

            IsMusicOn.Value = _playerSettings.GetOrDefault(PlayerSettingKey.IsMusicOn, gameSettings.PlayMusic);
            // A reactive property emits its current value when subscribed, so the initial state is
            // applied as well, one frame after construction.
            IsMusicOn.DelayFrame(1).ProfiledSubscribe(UpdateMusicState, "SoundManager.UpdateMusicState");
        }

        private void UpdateMusicState(bool state)
        {
            // 0 dB is the mixer's unattenuated level and -80 dB is the bottom of the mixer's
            // range, so the switch is effectively full volume or silent.
            _mixer.SetFloat(MasterVolumeParam, state ? 0.0f : -80.0f);
            _playerSettings.Set(PlayerSettingKey.IsMusicOn, state);
        }

        public void PlaySound3D(SoundData soundData, Vector3 point)
        {
            var obj = _soundPool.GetObject(soundData);
            obj.transform.position = point;
        }

        /// <summary>
        /// Uses SpatialBlend 0, which Unity treats as fully 2D, so the point sets the object's
        /// position but does not change how loud the sound is. The other fields keep their
        /// defaults.
        /// </summary>
        public void PlaySound3D(AudioClip clip, Vector3 point)
        {
            PlaySound3D(new SoundData
            {
                SoundClip = clip,
                SpatialBlend = 0.0f
            }, point);
        }

        /// <summary>
        /// Serializable so it can be edited in the inspector. The Range attributes only limit the
        /// inspector sliders.
        /// </summary>
        [Serializable]
        public class SoundData
        {
            public AudioClip SoundClip;
            public float PitchVariety;

            [Range(0.0f, 1.0f)] public float Volume = 1.0f;
            [Range(0.0f, 1.0f)] public float SpatialBlend = 1.0f;
            public float FalloffRange = 10.0f;
        }
    }
}
