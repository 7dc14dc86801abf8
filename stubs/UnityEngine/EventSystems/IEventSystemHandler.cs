// Stand-in for UnityEngine.EventSystems.IEventSystemHandler (Unity engine): base of the uGUI event interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
