// Stand-in for the Unity engine (see README): the immediate-mode GUI that the cheat GUI draws with.
// Nothing is drawn: each pass keeps a list of its controls, and a button or toggle is pressed and
// a text field typed into only by the host.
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

        /// <summary>What the last GUI pass drew, a line a control: a label's text, a button as [text].</summary>
        public static readonly System.Collections.Generic.List<string> drawn = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The button or toggle that the host presses in the next GUI pass, until one takes it; as
        /// HEADING/LABEL, the first LABEL drawn after the label HEADING.
        /// </summary>
        public static string pressed;

        static string pressedAfterHeading;

        /// <summary>What the host types into the text fields, by control name.</summary>
        public static readonly System.Collections.Generic.Dictionary<string, string> typed = new System.Collections.Generic.Dictionary<string, string>();

        static string nextControlName;

        internal static void BeginPass()
        {
            drawn.Clear();
            pressedAfterHeading = null;
        }

        static bool Press(string text)
        {
            if (!enabled || (pressed != text && pressedAfterHeading != text)) return false;
            pressed = pressedAfterHeading = null;
            return true;
        }

        public static bool Button(Rect position, string text)
        {
            drawn.Add("[" + text + "]");
            return Press(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

        public static void Label(Rect position, string text)
        {
            drawn.Add(text);
            if (pressed != null && pressed.StartsWith(text + "/", System.StringComparison.Ordinal)) pressedAfterHeading = pressed.Substring(text.Length + 1);
        }

        public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }

        public static void Box(Rect position, string text) { Label(position, text); }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            drawn.Add("[" + (value ? "x" : " ") + "] " + text);
            return Press(text) ? !value : value;
        }

        public static void SetNextControlName(string name) { nextControlName = name; }

        /// <summary>A text field: its text, or what the host typed into it under its control name.</summary>
        public static string TextField(Rect position, string text)
        {
            string input;
            if (nextControlName != null && typed.TryGetValue(nextControlName, out input))
            {
                typed.Remove(nextControlName);
                text = input;
            }
            drawn.Add(nextControlName + "=" + text);
            nextControlName = null;
            return text;
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
