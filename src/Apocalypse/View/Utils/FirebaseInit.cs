using Firebase;
using UnityEngine;

namespace Apocalypse.View.Utils
{
    /// <summary>
    /// Starts Firebase once the plugin has checked its dependencies; when they are missing the
    /// game runs on without it.
    /// </summary>
    public class FirebaseInit : MonoBehaviour
    {
        private FirebaseApp _app;

        private void Awake()
        {
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                if (task.Result == DependencyStatus.Available)
                {
                    _app = FirebaseApp.DefaultInstance;
                }
                else
                {
                    Debug.LogError("Could not resolve all Firebase dependencies: " + task.Result);
                }
            });
        }
    }
}
