/*
 * Fades a CanvasGroup's alpha toward a target each frame and turns the object off once it is fully
 * transparent. If there is no CanvasGroup, Awake adds one and shows the object at once. Show and
 * Hide only set the target; OnUpdate does the fading unless an immediate change is asked for.
 */
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.Assertions;

namespace Apocalypse.View.UI
{
    class UIFadeAnimation : ProfiledMonoBehaviour 
    {
        CanvasGroup _canvasGroup;

        float _targetAlpha;
        [SerializeField] public float FadeSpeed = 5f;

        protected void Awake()
        {
            // Wires OnUpdate into the inherited Update member.
            Update = OnUpdate;
            _canvasGroup = GetComponent<CanvasGroup>();
            if (_canvasGroup == null)
            {
                _canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
            Show(true);
        }

        void OnUpdate()
        {
            var delta = _canvasGroup.alpha - _targetAlpha;
            if (!Mathf.Approximately(delta, 0.0f))
            {
                // Moves a share of the remaining distance each frame; at 60 fps with FadeSpeed 5
                // that share is about 8%, so the fade slows as it nears the target.
                _canvasGroup.alpha = Mathf.Lerp(_canvasGroup.alpha, _targetAlpha, Time.smoothDeltaTime * FadeSpeed);
            }
            else
            {
                // Snaps to the exact target once close, so that alpha 0 is reached and the check
                // below can deactivate the object.
                _canvasGroup.alpha = _targetAlpha;
            }
            gameObject.SetActive(_canvasGroup.alpha > 0f);
        }

        public void Show(bool immediate = false)
        {
            gameObject.SetActive(true);
            _targetAlpha = 1;
            if (immediate)
            {
                _canvasGroup.alpha = 1;
            }
        }

        public void Hide(bool immediate = false)
        {
            _targetAlpha = 0;
            // On an inactive object only the target is stored, and alpha is left as it was.
            if (!gameObject.activeSelf)
                return;
            if (immediate)
            {
                gameObject.SetActive(false);
                _canvasGroup.alpha = 0;
            }
        }
    }
}
