/*
 * Animates a UI Image's colour from its colour at Awake toward _updateColor. The animation is
 * either a repeating ramp or a ping-pong, timed from when the object was last enabled. It can also
 * deactivate the object after a set number of seconds.
 */
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.View.Effects
{
    public class MobAlertView : ProfiledMonoBehaviour
    {
        [SerializeField]
        private readonly float _blinkSpeed = 1f;   

        [SerializeField]
        private float _disableAfterSeconds;

        private Image _image;

        [SerializeField]
        private bool _isFadeBack;

        private Color _startColor;

        private float _startTime;

        [SerializeField]
        private Color _updateColor;

        public void Awake()
        {
            _image = GetComponent<Image>();
            // The colour present at Awake becomes the fixed start of every cycle, so later outside
            // changes to the image colour are overwritten.
            _startColor = _image.color;

            Update = OnUpdate;
        }

        public void OnEnable()
        {
            _startTime = Time.time;
        }

        public void OnUpdate()
        {
            // Zero or less means the object is never auto-disabled. Otherwise it deactivates once
            // more than that many seconds have passed since OnEnable, and re-enabling restarts the
            // clock.
            if (_disableAfterSeconds > 0f)
            {
                if (Time.time - _startTime > _disableAfterSeconds)
                {
                    gameObject.SetActive(false);
                    return;
                }
            }

            // With a speed of 1 and 1.3s elapsed, the ramp gives 0.3. Ping-pong takes 1.3 mod 2 =
            // 1.3, which is above 1, so the value is 2 - 1.3 = 0.7 and the colour is heading back
            // to the start.
            var value = (Time.time - _startTime) * _blinkSpeed;

            if (!_isFadeBack)
            {
                value %= 1f;
            }
            else
            {
                value %= 2f;
                if (value > 1f)
                {
                    value = 2f - value;
                }
            }

            _image.color = Color.LerpUnclamped(_startColor, _updateColor, value);
        }
    }
}
