/*
 * Loads game scenes by enum value and turns engine scene-load events into a SceneChangedSignal
 * carrying the new and previous scene. A fixed map ties each Scene value to an engine scene name.
 * The map is used both to load scenes and to classify loaded ones. The current scene is kept in a
 * static field that GetActiveScene exposes to static callers such as the metrics code. Unloads
 * flush profile data under the unloaded scene's engine name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Services.Metrics;
using Apocalypse.Signals;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Apocalypse.Bootstrap
{
    public class SceneLoader : IDisposable, ISceneLoader
    {
        private readonly SceneChangedSignal.Trigger _sceneChangedTrigger;
        private readonly IProfileDataReporter _profileDataReporter;
        private readonly Dictionary<Scene, string> _sceneNames;

        /// <summary>
        /// Static so that code without an injected instance can read it. It is set at construction
        /// and on each scene load.
        /// </summary>
        private static Scene _activeScene;

        public SceneLoader(SceneChangedSignal.Trigger sceneChangedTrigger, IProfileDataReporter profileDataReporter)
        {
            _sceneChangedTrigger = sceneChangedTrigger;
            _profileDataReporter = profileDataReporter;

            _sceneNames = new Dictionary<Scene, string>();
            _sceneNames[Scene.SplashScreen] = "loading";
            _sceneNames[Scene.GameLobby]    = "menu";
            _sceneNames[Scene.Battle]       = "main";
            _sceneNames[Scene.LoadingBattle]  = "nag";

            _activeScene = GetSceneType(SceneManager.GetActiveScene());

            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        #region IDisposable Members

        public void Dispose()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
        }

        #endregion

        public void Load(Scene scene)
        {
            string name = _sceneNames[scene];
            SceneManager.LoadScene(name);
        }

        public AsyncOperation LoadAsync(Scene scene)
        {
            string name = _sceneNames[scene];
            // An additive load keeps the current scene, yet when it finishes, OnSceneLoaded still
            // records the added scene as active.
            return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
        }

        public static Scene GetActiveScene()
        {
            return _activeScene;
        }

        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode loadSceneMode)
        {
            // The previous value is captured before it is overwritten. For example, going from
            // "main" to "menu" fires GameLobby with PreviousScene Battle.
            Scene previous = _activeScene;
            _activeScene = GetSceneType(scene);

            var signalData = new SceneChangedSignal.Data()
            {
                Scene = _activeScene,
                PreviousScene = previous
            };

            _sceneChangedTrigger.Fire(signalData);
        }

        private void OnSceneUnloaded(UnityEngine.SceneManagement.Scene scene)
        {
            _profileDataReporter.FlushData(scene.name);
        }

        private Scene GetSceneType(UnityEngine.SceneManagement.Scene scene)
        {
            // Single throws when the engine scene name is not one of the four mapped names.
            return _sceneNames.Single(x => x.Value == scene.name).Key;
        }
    }
}
