// Stand-in for UnityEngine.UI.VerticalLayoutGroup (Unity uGUI).
namespace UnityEngine.UI
{
}
