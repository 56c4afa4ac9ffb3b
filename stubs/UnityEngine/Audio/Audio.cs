// Stand-in for the Unity engine: AudioSource, AudioClip and UnityEngine.Audio's AudioMixer; values are kept, nothing sounds.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public sealed class AudioSource : Behaviour
    {
        private float _playEnd = float.NegativeInfinity;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float pitch { get; set; } = 1f;

        public float spatialBlend { get; set; }

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        public AudioRolloffMode rolloffMode { get; set; }

        // Playing lasts as long as the clip would (for ever when looping).
        public bool isPlaying => Time.time < _playEnd;

        public void Play()
        {
            _playEnd = loop ? float.PositiveInfinity : Time.time + (clip == null ? 0f : clip.length);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Stop()
        {
            _playEnd = float.NegativeInfinity;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal AudioMixer()
        {
        }

        /// <summary>
        /// Always returns true and keeps nothing in this stub, unlike Unity, which returns false
        /// when no exposed parameter has that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            return true;
        }
    }
}
