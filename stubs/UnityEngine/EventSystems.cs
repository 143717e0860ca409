// Stand-in for Unity's engine (UnityEngine.EventSystems): EventSystem. The host's UI presses are calls, not touches,
// so no touch is ever over the UI.
namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
