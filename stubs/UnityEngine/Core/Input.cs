// Stand-in for the Unity engine: Input (mouse, keys, axes, touches) fed by the host through EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct Touch
    {
        /// <summary>
        /// Holds input state fed by the host, turning held keys and buttons into per-frame down and
        /// up flags.
        /// </summary>
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        BackQuote = 96
    }

    public static partial class Input
    {
        private static readonly bool[] _mouse = new bool[3];
        private static readonly bool[] _mouseLast = new bool[3];
        private static readonly bool[] _mouseDown = new bool[3];
        private static readonly bool[] _mouseUp = new bool[3];
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysLast = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        internal static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => _touches.Length;
        public static Touch[] touches => (Touch[])_touches.Clone();

        public static Touch GetTouch(int index) => _touches[index];

        public static bool GetMouseButton(int button) => _mouse[button];
        public static bool GetMouseButtonDown(int button) => _mouseDown[button];
        public static bool GetMouseButtonUp(int button) => _mouseUp[button];

        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);

        /// <summary>
        /// An unknown key name gives KeyCode.None and so false, where Unity throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) => GetKeyDown(name.Length == 1 && char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None);

        /// <summary>
        /// An axis with no value set reads 0, where Unity throws for an axis that is not set up in
        /// the project.
        /// </summary>
        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out float v) ? v : 0f;

        internal static void SetMouseButton(int button, bool down) => _mouse[button] = down;

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                _keys.Add(key);
            }
            else
            {
                _keys.Remove(key);
            }
        }

        // Called at the start of each frame: a state change since the last frame shows as Down/Up for this frame.
        internal static void NextFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                _mouseDown[i] = _mouse[i] && !_mouseLast[i];
                _mouseUp[i] = !_mouse[i] && _mouseLast[i];
                _mouseLast[i] = _mouse[i];
            }
            _keysDown.Clear();
            _keysDown.UnionWith(_keys);
            _keysDown.ExceptWith(_keysLast);
            _keysLast.Clear();
            _keysLast.UnionWith(_keys);
        }
    }
}
