// Stand-in for Unity's engine (UnityEngine): Input (touches, mouse position, axes), fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static List<Touch> touches = new List<Touch>();
        static List<Vector2> queued = new List<Vector2>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        // A tap is a press of the left button on the frame it begins.
        public static bool GetMouseButtonDown(int button) { return button == 0 && touches.Count > 0; }

        // Host side: a touch begins at this screen pixel (from the bottom-left) on the next frame only.
        public static void QueueTap(Vector2 screenPos) { queued.Add(screenPos); }

        // Host side: the value GetAxis returns from now on.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        // Called by the frame loop at the start of every frame.
        internal static void NextFrame()
        {
            touches.Clear();
            for (int i = 0; i < queued.Count; i++)
            {
                touches.Add(new Touch { fingerId = i, position = queued[i], phase = TouchPhase.Began });
                mousePosition = queued[i];
            }
            queued.Clear();
        }
    }
}
