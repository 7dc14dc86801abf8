// Stand-in for UnityEngine.EventSystems.IBeginDragHandler (Unity engine, uGUI event interfaces).
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
