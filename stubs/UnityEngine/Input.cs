// Stand-in for Unity's engine (UnityEngine): Input (touches, mouse position and its movement as the mouse axes), fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began }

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
        static Vector2 delta;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        // The mouse axes are the pointer's movement since the last frame, at Unity's default sensitivity of 0.1.
        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse X" ? delta.x * 0.1f : axisName == "Mouse Y" ? delta.y * 0.1f : 0f;
        }

        // Host side: a touch begins at this screen pixel (from the bottom-left) on the next frame only.
        public static void QueueTap(Vector2 screenPos) { queued.Add(screenPos); }

        // Called by the frame loop at the start of every frame.
        internal static void NextFrame()
        {
            Vector3 last = mousePosition;
            touches.Clear();
            for (int i = 0; i < queued.Count; i++)
            {
                touches.Add(new Touch { fingerId = i, position = queued[i], phase = TouchPhase.Began });
                mousePosition = queued[i];
            }
            queued.Clear();
            delta = mousePosition - last;
        }
    }
}
