// Stand-in for the Unity engine (see README): the immediate-mode GUI that the cheat GUI draws with.
// Nothing is drawn; a button is pressed only when the host presses it.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleCenter = 4, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    public enum FontStyle { Normal = 0, Bold = 1 }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyle() { }

        /// <summary>A copy of the other style's values.</summary>
        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }

        public TextAnchor alignment { get; set; }

        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static bool enabled = true;

        public static bool Button(Rect position, string text) { return false; }

        public static bool Button(Rect position, string text, GUIStyle style) { return false; }

        public static void Label(Rect position, string text) { }

        public static void Label(Rect position, string text, GUIStyle style) { }

        public static void Box(Rect position, string text) { }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
