// Stand-in for UnityEngine.EventSystems.IPointerDownHandler (Unity engine, uGUI event interfaces).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
