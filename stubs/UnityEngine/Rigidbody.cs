// Stand-in for UnityEngine.Rigidbody (Unity engine): holds velocity; forces change it, nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private const float FixedStep = 0.02f;

        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * FixedStep; break;
                case ForceMode.Acceleration: velocity += force * FixedStep; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        // The force falls off linearly to zero at explosionRadius (0 = no falloff).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 origin = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 dir = transform.position - origin;
            float dist = dir.magnitude;
            float scale = 1f;
            if (explosionRadius > 0f)
            {
                if (dist > explosionRadius)
                {
                    return;
                }
                scale = 1f - dist / explosionRadius;
            }
            AddForce((dist > 0f ? dir / dist : Vector3.up) * (explosionForce * scale), mode);
        }
    }
}
