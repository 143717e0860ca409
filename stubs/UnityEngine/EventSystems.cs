// Stand-in for Unity's engine (UnityEngine.EventSystems): EventSystem, whether a pointer is over the UI, as the host sets it.
namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // Host side: whether the touch or mouse is over a UI element.
        public bool pointerOverUI;

        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
    }
}
