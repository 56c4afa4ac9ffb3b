// Stand-in for the Unity engine: Canvas, CanvasGroup, RectOffset, Gizmos and the immediate-mode GUI; values are kept, nothing is drawn.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class RectOffset
    {
        public int left { get; set; }

        public int right { get; set; }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static int depth { get; set; }

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        // Nothing is drawn, so nothing is ever clicked.
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            // Always hands back the value it was given, so a toggle never flips here, while
            // Unity's GUILayout.Toggle returns the opposite value when the user clicks it.
            return value;
        }
    }

    public sealed class GUIStyle
    {
        public static implicit operator GUIStyle(string name)
        {
            // The name is ignored and a blank style comes back, while Unity looks the name up in
            // the current GUI skin.
            return new GUIStyle();
        }
    }
}
