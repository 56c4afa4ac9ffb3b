// Stand-in for the Unity engine: the engine's own side that the host drives (scenes, the player loop, input state); not Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Seconds of game time one frame takes.
        public static float FrameDelta { get; set; } = 1f / 60f;

        // While set, the placeholders made for a new component's empty references are assets outside the
        // scene, as the prefab fields of an installer are in a scene file.
        public static bool ReferencesAreAssets { get; set; }

        public static IEnumerable<GameObject> AllGameObjects => Engine.Objects.Where(g => !g._destroyed && !g.IsAsset);

        // Wires a method of the target to the event, as picking it in the editor's inspector does.
        public static void AddPersistentListener(Events.UnityEventBase unityEvent, Object target, string method)
        {
            unityEvent.AddPersistent(target, method);
        }

        public static void RegisterScene(string name, Action build)
        {
            SceneManager.Register(name, build);
        }

        // An object outside the scene, as a prefab asset is; what is added to it is part of the asset.
        public static GameObject CreateAsset(string name) => new GameObject(name, true);

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void SetMouseButton(int button, bool down)
        {
            Input.SetMouseButton(button, down);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input._axes[axisName] = value;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input._touches = touches ?? new Touch[0];
        }

        // Sends OnApplicationPause(paused) to every active behaviour, as a phone going to the background does.
        public static void SetApplicationPaused(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.Behaviours.ToArray())
            {
                if (mb.isActiveAndEnabled)
                {
                    Engine.Send(mb, "OnApplicationPause", paused, true);
                }
            }
        }

        // Sends OnApplicationQuit, then destroys every object so that OnDisable and OnDestroy run.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.Behaviours.ToArray())
            {
                Engine.Send(mb, "OnApplicationQuit");
            }
            foreach (GameObject go in Engine.Objects.Where(g => g.transform.parent == null))
            {
                Object.DestroyImmediate(go);
            }
        }

        // A fresh start of the engine in this process, as a new run of the player: no objects, no scene
        // listeners of an earlier run, time as at start.
        public static void Reset()
        {
            Quit();
            Engine.ProcessDestroys();
            SceneManager.Reset();
            Time.fixedDeltaTime = 0.02f;
            Time.timeScale = 1f;
        }

        private static void RunFrame()
        {
            SceneManager.Pump();
            Input.NextFrame();
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameDelta;
            Time.unscaledTime += FrameDelta;
            Time.deltaTime = Math.Min(FrameDelta, 1f / 3f) * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.smoothDeltaTime = Time.frameCount == 1 ? Time.deltaTime : Time.smoothDeltaTime + (Time.deltaTime - Time.smoothDeltaTime) * 0.2f;
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time._inFixedUpdate = true;
                try
                {
                    Call("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
                finally
                {
                    Time._inFixedUpdate = false;
                }
            }
            Call("Update");
            Coroutines.TickTimers();
            Coroutines.Tick(false);
            Call("LateUpdate");
            Coroutines.Tick(true);
            Engine.ProcessDestroys();
        }

        private static void RunStarts()
        {
            while (true)
            {
                MonoBehaviour[] pending = Engine.Behaviours.Where(mb => !mb._started && mb.isActiveAndEnabled).ToArray();
                if (pending.Length == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in pending)
                {
                    if (!mb._started && mb.isActiveAndEnabled)
                    {
                        mb._started = true;
                        Engine.Send(mb, "Start");
                    }
                }
            }
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour mb in Engine.Behaviours.ToArray())
            {
                if (mb._started && mb.isActiveAndEnabled && Engine.HasMethod(mb, message))
                {
                    Engine.Send(mb, message);
                }
            }
        }
    }
}
