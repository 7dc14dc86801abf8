// Stand-in for UnityEngine.EventSystems.IDropHandler (Unity engine, uGUI event interfaces).
namespace UnityEngine.EventSystems
{
    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }
}
