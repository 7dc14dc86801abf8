// Stand-in for UnityEngine.Collider (Unity engine): a shape that the distance-based Physics queries test.
namespace UnityEngine
{
    // A plain Collider (a placeholder made for GetComponent<Collider>) is a unit box at its transform.
    // Shapes ignore the transform's rotation and scale.
    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }

        // Does a sphere at point with the radius touch this shape?
        internal virtual bool Overlaps(Vector3 point, float radius)
        {
            return bounds.SqrDistance(point) <= radius * radius;
        }

        // Distance along the ray at which a sphere of the radius first touches this shape.
        internal virtual bool Cast(Ray ray, float radius, out float distance, out Vector3 normal)
        {
            Bounds b = bounds;
            b.extents = b.extents + Vector3.one * radius;
            normal = -ray.direction;
            return b.IntersectRay(ray, out distance);
        }
    }
}
