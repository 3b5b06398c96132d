// Stand-in for the Unity engine (see README): the immediate-mode GUI that the cheat GUI draws with.
// Nothing is drawn; a button is pressed only when the host presses it.
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyle() { }

        public GUIStyle(GUIStyle other) { }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static bool enabled = true;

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
