// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity engine): data of a uGUI event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
}
