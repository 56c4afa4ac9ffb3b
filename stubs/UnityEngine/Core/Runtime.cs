// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, SystemInfo and Screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Time
    {
        private static readonly Stopwatch _clock = Stopwatch.StartNew();
        internal static bool _inFixedUpdate;
        private static float _time;
        private static float _deltaTime;
        private static float _fixedDeltaTime = 0.02f;

        public static float time
        {
            get => _inFixedUpdate ? fixedTime : _time;
            internal set => _time = value;
        }

        public static float deltaTime
        {
            get => _inFixedUpdate ? fixedDeltaTime : _deltaTime;
            internal set => _deltaTime = value;
        }

        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }

        // The engine keeps the fixed step at 0.0001 s or more.
        public static float fixedDeltaTime
        {
            get => _fixedDeltaTime;
            set => _fixedDeltaTime = Math.Max(value, 0.0001f);
        }

        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static int renderedFrameCount => frameCount;
        public static float timeSinceLevelLoad => _time - levelLoadTime;
        internal static float levelLoadTime { get; set; }

        // Real time never runs behind the frames already played, so a fast run still sees it advance.
        public static float realtimeSinceStartup => Math.Max((float)_clock.Elapsed.TotalSeconds, unscaledTime);
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static partial class Debug
    {
        /// <summary>
        /// Always false here; Unity reports true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        /// <summary>
        /// The context object is dropped here; Unity uses it to highlight that object in the editor
        /// console.
        /// </summary>
        public static void LogError(object message, Object context) => Write(LogType.Error, message, null);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args), null);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args), null);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args), null);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true)
        {
        }

        private static readonly HashSet<string> _printed = new HashSet<string>();

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            stackTrace = stackTrace ?? (type == LogType.Log ? "" : new StackTrace(2, true).ToString());
            // An exception's stack is printed the first time it is seen, as a collapsed console shows it.
            bool withStack = type == LogType.Exception && _printed.Add(text + stackTrace);
            Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text + (withStack ? "\n" + stackTrace : ""));
            Application.Raise(text, stackTrace, type);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Fixed to LinuxPlayer here; Unity reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        /// <summary>
        /// A fixed string here; Unity returns the version set in the player settings.
        /// </summary>
        public static string version => "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("APOCALYPSE_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    // Unity's Linux player instead uses a company and product folder under
                    // ~/.config/unity3d and reads no environment variable.
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Apocalypse");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // Nothing leaves this machine: links are not opened.
        public static void OpenURL(string url)
        {
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static partial class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string _valuesPath;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        // Read again when the data folder changes: another player on this machine.
        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null || _valuesPath != FilePath)
                {
                    _valuesPath = FilePath;
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Every set rewrites the whole file at once here; Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static partial class SystemInfo
    {
        public static string deviceModel => "Linux PC";
        public static string deviceName => Environment.MachineName;
    }

    public enum SleepTimeout
    {
        NeverSleep = -1,
        SystemSetting = -2
    }

    public static partial class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static int sleepTimeout { get; set; } = (int)SleepTimeout.SystemSetting;

        /// <summary>
        /// The fullscreen flag is ignored here.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
