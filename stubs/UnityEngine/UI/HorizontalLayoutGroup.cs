// Stand-in for UnityEngine.UI.HorizontalLayoutGroup (Unity uGUI).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
