// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform with the UI values callers set; the anchored position is the local position.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public RectTransform() { }

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }
    }
}
