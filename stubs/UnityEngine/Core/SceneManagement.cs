// Stand-in for the Unity engine: SceneManager, Scene and AsyncOperation; scenes are built by code the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public partial struct Scene : IEquatable<Scene>
    {
        internal Scene(int handle)
        {
            this.handle = handle;
        }

        internal int handle { get; }

        public string name => SceneManager.Info(handle)?.Name;

        public GameObject[] GetRootGameObjects() => Engine.RootsOf(this);

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object other) => other is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static partial class SceneManager
    {
        internal sealed class SceneInfo
        {
            internal string Name;
            internal bool Loaded;
        }

        private static readonly Dictionary<int, SceneInfo> _scenes = new Dictionary<int, SceneInfo>();
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static readonly Queue<(string name, LoadSceneMode mode, AsyncOperation op)> _pending = new Queue<(string, LoadSceneMode, AsyncOperation)>();
        private static int _nextHandle = 1;
        private static Scene _active;
        private static Scene? _building;

        static SceneManager()
        {
            _scenes[-1] = new SceneInfo { Name = "DontDestroyOnLoad", Loaded = true };
            _active = NewScene("Untitled");
        }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static event Action<Scene> sceneUnloaded;

        internal static Scene DontDestroyScene => new Scene(-1);

        // The scene that new objects go to: the one being built, else the active one.
        internal static Scene CreationScene => _building ?? _active;

        internal static SceneInfo Info(int handle) => _scenes.TryGetValue(handle, out SceneInfo info) ? info : null;

        private static Scene NewScene(string name)
        {
            int handle = _nextHandle++;
            _scenes[handle] = new SceneInfo { Name = name, Loaded = true };
            return new Scene(handle);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            _pending.Clear();
        }

        internal static void Register(string name, Action build)
        {
            _builders[name] = build;
        }

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Enqueue(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Enqueue(sceneName, mode);
        }

        private static AsyncOperation Enqueue(string name, LoadSceneMode mode)
        {
            if (!_builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            // Progress starts at 0.9 here and jumps to 1 on completion; in Unity, progress rises
            // while the scene loads and holds at 0.9 only while allowSceneActivation is false.
            AsyncOperation op = new AsyncOperation { progress = 0.9f };
            _pending.Enqueue((name, mode, op));
            return op;
        }

        private static void Unload(Scene scene)
        {
            SceneInfo info = Info(scene.handle);
            if (info == null || !info.Loaded || scene.handle < 0)
            {
                return;
            }
            foreach (GameObject go in Engine.RootsOf(scene))
            {
                Object.DestroyImmediate(go);
            }
            info.Loaded = false;
            sceneUnloaded?.Invoke(scene);
        }

        // Runs the loads asked for since the last frame, at the start of a frame as the engine does.
        internal static void Pump()
        {
            int count = _pending.Count;
            for (int i = 0; i < count; i++)
            {
                (string name, LoadSceneMode mode, AsyncOperation op) = _pending.Peek();
                if (!op.allowSceneActivation)
                {
                    return;
                }
                _pending.Dequeue();
                Load(name, mode, op);
            }
        }

        private static void Load(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int handle in _scenes.Keys.Where(h => h >= 0 && _scenes[h].Loaded).ToArray())
                {
                    Unload(new Scene(handle));
                }
            }
            Scene scene = NewScene(name);
            if (mode == LoadSceneMode.Single)
            {
                _active = scene;
                Time.levelLoadTime = Time.time;
            }
            _building = scene;
            Engine.Suspended = true;
            try
            {
                _builders[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _building = null;
                Engine.Suspended = false;
            }
            Engine.ActivateAll();
            // As the engine does, a listener that throws is logged and the others still hear of the load.
            foreach (Action<Scene, LoadSceneMode> listener in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try
                {
                    listener(scene, mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            op.Complete();
        }
    }
}
