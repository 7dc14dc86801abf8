// Stand-in for UnityEngine.UI.GridLayoutGroup (Unity uGUI): grid settings; children are not moved.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }
}
