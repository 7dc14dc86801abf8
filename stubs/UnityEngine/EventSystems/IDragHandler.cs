// Stand-in for UnityEngine.EventSystems.IDragHandler (Unity engine, uGUI event interfaces).
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
