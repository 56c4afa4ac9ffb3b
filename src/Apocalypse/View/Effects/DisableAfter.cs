/*
 * Deactivates its game object once unscaled time passes a deadline set in Awake or by
 * SetDisableAfter, so changes to the time scale do not stretch the delay.
 */
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class DisableAfter : ProfiledMonoBehaviour
    {
        [SerializeField] private float _disableAfterSeconds;

        private float _timeToDisable;

        private void Awake()
        {
            // Awake runs once, so re-enabling the object does not move this deadline; only
            // SetDisableAfter does.
            _timeToDisable = Time.unscaledTime + _disableAfterSeconds;

            Update = OnUpdate;
        }

        private void OnUpdate()
        {
            if (Time.unscaledTime > _timeToDisable)
            {
                gameObject.SetActive(false);
            }
        }

        public void SetDisableAfter(float seconds)
        {
            _disableAfterSeconds = seconds;
            _timeToDisable = Time.unscaledTime + _disableAfterSeconds;
        }
    }
}
