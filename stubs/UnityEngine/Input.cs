// Stand-in for the Unity engine: Input. There is no device: the host may set the values it wants the
// scripts to read (mouse position, buttons, touches); by default nothing is pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<int> Buttons = new HashSet<int>();
        private static readonly HashSet<int> Down = new HashSet<int>();
        private static readonly HashSet<int> Up = new HashSet<int>();
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static Vector3 acceleration { get; set; }

        public static List<Touch> Touches { get; } = new List<Touch>();

        public static int touchCount { get { return Touches.Count; } }

        public static Touch GetTouch(int index) { return Touches[index]; }

        public static Touch[] touches { get { return Touches.ToArray(); } }

        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButton(int button) { return Buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return Down.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return Up.Contains(button); }

        // Host side: press or release a mouse button for the coming frame.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && Buttons.Add(button)) Down.Add(button);
            if (!pressed && Buttons.Remove(button)) Up.Add(button);
        }

        internal static void EndFrame()
        {
            Down.Clear();
            Up.Clear();
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static void SetAxis(string axisName, float value) { Axes[axisName] = value; }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool anyKeyDown { get { return false; } }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
