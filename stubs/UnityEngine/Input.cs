// Stand-in for the Unity engine: Input. There is no device: the host may set the mouse position, the
// acceleration and the touches the scripts read; no button is pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }

        public static Vector3 acceleration { get; set; }

        // The touches of the current frame, set by the host.
        public static List<Touch> Touches { get; } = new List<Touch>();

        public static int touchCount { get { return Touches.Count; } }

        public static Touch GetTouch(int index) { return Touches[index]; }

        public static bool GetMouseButton(int button) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static bool GetMouseButtonUp(int button) { return false; }

        public static float GetAxis(string axisName) { return 0f; }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
}
