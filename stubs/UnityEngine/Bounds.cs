// Stand-in for UnityEngine.Bounds (Unity engine): an axis-aligned box.
namespace UnityEngine
{
    public struct Bounds
    {
        /// <summary>
        /// Unity's Bounds also has settable center and size, and lets min and max be set; here the
        /// centre is fixed by the constructor and only extents can change.
        /// </summary>
        private Vector3 m_Center;
        private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }
        public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
        public Vector3 min { get { return m_Center - m_Extents; } }
        public Vector3 max { get { return m_Center + m_Extents; } }

        public float SqrDistance(Vector3 point)
        {
            float sum = 0f;
            for (int i = 0; i < 3; i++)
            {
                float d = 0f;
                if (point[i] < min[i]) d = min[i] - point[i];
                else if (point[i] > max[i]) d = point[i] - max[i];
                sum += d * d;
            }
            return sum;
        }

        // Slab test; a ray starting inside hits at distance 0.
        public bool IntersectRay(Ray ray, out float distance)
        {
            distance = 0f;
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            Vector3 lo = min;
            Vector3 hi = max;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1E-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float t = t1; t1 = t2; t2 = t;
                }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            distance = tMin;
            return true;
        }
    }
}
