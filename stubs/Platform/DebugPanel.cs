// Stand-in for the on-screen debug log panel plugin (DebugPanel, DebugPanelViewport): keeps its settings and category switches, draws nothing.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour
{
    private static DebugPanel _main;

    public bool hideOnAwake;
    public bool showFPS;
    public Color bgColor;
    public float lockAlphaMultiplier = 1f;
    public bool ignoreDefLogByDefault;
    public bool ignoreDefLog;

    /// <summary>
    /// Which categories are shown, by name; a category is shown from its first message on.
    /// </summary>
    public readonly Dictionary<string, bool> categories = new Dictionary<string, bool>();

    public static DebugPanel main => _main ?? (_main = new GameObject("DebugPanel").AddComponent<DebugPanel>());

    private void Awake()
    {
        _main = this;
        BuildViewport(transform.parent != null ? transform.parent : transform);
    }

    /// <summary>
    /// The viewport the plugin builds beside itself at run time: a panel of categories and log
    /// fields, and its controls.
    /// </summary>
    private static void BuildViewport(Transform parent)
    {
        Transform root = Child("ViewportDebugPanel", parent);
        Transform panel = Child("Panel", root);
        panel.gameObject.AddComponent<VerticalLayoutGroup>();
        Child("Categories", panel).gameObject.AddComponent<VerticalLayoutGroup>();
        Child("Fields", panel).gameObject.AddComponent<VerticalLayoutGroup>();
        Transform controls = Child("Controls", root);
        Child("Label", Child("ShowLog", controls).gameObject.AddComponent<Button>().transform).gameObject.AddComponent<Text>();
        Child("IgnoreDefLog", controls).gameObject.AddComponent<Button>();
    }

    private static Transform Child(string name, Transform parent)
    {
        var child = new GameObject(name).AddComponent<RectTransform>();
        child.SetParent(parent, false);
        return child;
    }

    public static void Log(string message, string category, string stackTrace)
    {
        Log(message, category, stackTrace, string.Empty);
    }

    public static void Log(string group, string category, string stackTrace, string message)
    {
        if (!main.categories.ContainsKey(category))
        {
            main.categories[category] = true;
        }
    }

    public static void Break(string message)
    {
    }

    public static void TurnAll(bool isOn)
    {
        foreach (var category in new List<string>(main.categories.Keys))
        {
            main.categories[category] = isOn;
        }
    }
}

public class DebugPanelViewport : MonoBehaviour
{
    private static DebugPanelViewport _main;

    /// <summary>
    /// While locked the panel takes no input; it starts locked.
    /// </summary>
    public bool uiLock = true;

    public static DebugPanelViewport main => _main ?? (_main = new GameObject("DebugPanelViewport").AddComponent<DebugPanelViewport>());

    private void Awake()
    {
        _main = this;
    }

    public static void RemoveField(string name)
    {
    }
}
