// Stand-in for UnityEngine.EventSystems.IEndDragHandler (Unity engine, uGUI event interfaces).
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
