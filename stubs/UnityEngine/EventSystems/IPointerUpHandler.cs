// Stand-in for UnityEngine.EventSystems.IPointerUpHandler (Unity engine, uGUI event interfaces).
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
