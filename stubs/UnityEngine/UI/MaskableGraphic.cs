// Stand-in for UnityEngine.UI.MaskableGraphic (Unity uGUI).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
