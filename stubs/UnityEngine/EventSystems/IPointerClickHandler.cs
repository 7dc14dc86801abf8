// Stand-in for UnityEngine.EventSystems.IPointerClickHandler (Unity engine, uGUI event interfaces).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
