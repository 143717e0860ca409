// Stand-in for Unity's engine (UnityEngine and its Events/Analytics namespaces): Texture, Texture2D, GUISkin, Gizmos (draws nothing), Collision, UnityEvent, Analytics.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class GUISkin : Object { }

    public class Collision { }

    // Editor drawing: nothing is drawn here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { if (calls != null) calls(); }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics { }
}
