// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): a pointer (touch or mouse) event in screen pixels.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }

        // the pointer's move since the last drag event, in pixels
        public Vector2 delta { get; set; }
    }
}
