// Stand-in for the Unity engine (see README): input. The keys, mouse buttons, mouse position and
// touches are what the host sets through Engine.Press, Engine.Tap and Engine.SetTouches; a press
// or tap lasts one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Unity's key codes, with Unity's values.</summary>
    public enum KeyCode
    {
        Escape = 27,
        Delete = 127,
        J = 106,
        RightControl = 305,
    }

    /// <summary>Unity's touch phases, with Unity's values.</summary>
    public enum TouchPhase
    {
        Began = 0,
        Stationary = 2,
        Ended = 3,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // The state of the current frame; EndFrame moves it on at the end of each frame.
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttonsDown = new HashSet<int>();
        internal static readonly HashSet<int> buttonsUp = new HashSet<int>();
        internal static Touch[] currentTouches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }

        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

        public static int touchCount { get { return currentTouches.Length; } }

        /// <summary>A copy of this frame's touches.</summary>
        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        public static Touch GetTouch(int index) { return currentTouches[index]; }

        /// <summary>At the end of a frame: pressed keys and touches end, a button pressed in this
        /// frame is released in the next one.</summary>
        internal static void EndFrame()
        {
            keysDown.Clear();
            keysHeld.Clear();
            buttonsUp.Clear();
            buttonsUp.UnionWith(buttonsDown);
            buttonsDown.Clear();
            currentTouches = new Touch[0];
        }
    }
}
