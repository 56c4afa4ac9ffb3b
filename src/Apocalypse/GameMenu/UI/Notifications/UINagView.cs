/*
 * Transition view that fades its overlay image out, loads the battle scene asynchronously, and
 * logs progress. When loading completes, it fades the overlay back in and destroys itself.
 * Zenject's call to Construct starts the whole sequence.
 */
using System.Collections;
using Apocalypse.Bootstrap;
using Apocalypse.GameMenu.Service;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using Zenject;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.GameMenu.UI.Notifications
{
    public class UINagView : ProfiledMonoBehaviour
    {
        [SerializeField] private Image _faderImage;

        private SceneLoader _sceneLoader;
        private bool _skipAnimation = false;

        [Inject]
        public void Construct(SceneLoader sceneLoader, [InjectOptional] DebugSettings debugSettings)
        {
            _sceneLoader = sceneLoader;
            // When the debug settings skip the choose-server screen, the one-second wait before
            // loading is dropped, but the fade still starts.
            if (debugSettings != null && debugSettings.GetIsToSkipChooseServerScreen())
            {
                _skipAnimation = true;
            } 
            StartCoroutine(StartLoadingLater());
        }

        private IEnumerator StartLoadingLater()
        {
            _faderImage.CrossFadeAlpha(0f, 1f, false);
            if (!_skipAnimation)
            {
                yield return new WaitForSeconds(1f);
            }
            var operation = _sceneLoader.LoadAsync(Scene.Battle);
            operation.AsAsyncOperationObservable().ProfiledSubscribe(UpdateLoadingProgress, LoadingComplete, "UINagView.LoadAsync").AddTo(this);
        }

        private void UpdateLoadingProgress(AsyncOperation operation)
        {
            // progress runs from 0 to 1, so 0.5 logs as "Loading 50%".
            Debug.LogFormat("Loading {0:N0}%", operation.progress * 100);
        }

        private void LoadingComplete()
        {
            Debug.LogFormat("Loading complete");
            StartCoroutine(LaunchGameLater());
        }

        private IEnumerator LaunchGameLater()
        {
            yield return new WaitForSeconds(0.1f);
            _faderImage.CrossFadeAlpha(1f, 1f, false);
            // Waits for the one-second fade back in to finish before the view removes itself.
            yield return new WaitForSeconds(1f);
            Destroy(gameObject);
        }
    }
}
