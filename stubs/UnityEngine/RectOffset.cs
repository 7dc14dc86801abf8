// Stand-in for UnityEngine.RectOffset (Unity engine): edge offsets (layout padding).
namespace UnityEngine
{
    public class RectOffset
    {
        public int left;

        public RectOffset() { }
    }
}
