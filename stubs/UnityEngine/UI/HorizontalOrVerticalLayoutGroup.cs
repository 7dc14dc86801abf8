// Stand-in for UnityEngine.UI.HorizontalOrVerticalLayoutGroup (Unity uGUI).
namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }
}
