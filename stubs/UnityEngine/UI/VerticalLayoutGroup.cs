// Stand-in for UnityEngine.UI.VerticalLayoutGroup (Unity uGUI).
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
