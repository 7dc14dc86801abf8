// Stand-in for UnityEngine.UI.ScrollRect (Unity uGUI): content and scroll position; nothing scrolls by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
    }
}
