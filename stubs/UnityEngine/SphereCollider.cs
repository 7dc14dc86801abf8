// Stand-in for UnityEngine.SphereCollider (Unity engine): a sphere around the transform.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.one * (radius * 2f)); } }

        internal override bool Overlaps(Vector3 point, float r)
        {
            return Vector3.Distance(point, transform.position + center) <= radius + r;
        }

        internal override bool Cast(Ray ray, float r, out float distance, out Vector3 normal)
        {
            // center and radius are used unrotated and unscaled, whereas Unity places center in
            // local space and scales radius with the transform.
            Vector3 c = transform.position + center;
            float R = radius + r;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - R * R;
            distance = 0f;
            normal = -ray.direction;
            if (cc <= 0f)
            {
                return true;
            }
            float disc = b * b - cc;
            if (b > 0f || disc < 0f)
            {
                return false;
            }
            distance = -b - Mathf.Sqrt(disc);
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }
    }
}
