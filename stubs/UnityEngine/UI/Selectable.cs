// Stand-in for UnityEngine.UI.Selectable (Unity uGUI): base of the controls that can be switched off.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable() { return interactable; }
    }
}
