// Stand-in for UnityEngine.BoxCollider (Unity engine): an axis-aligned box around the transform.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }
}
