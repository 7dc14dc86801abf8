// Stand-in for UnityEngine.Collision (Unity engine): what OnCollisionEnter is told about the other body.
namespace UnityEngine
{
    public class Collision
    {
        private Collider m_Collider;

        public Collision() { }

        // Stand-in: a collision with the given collider (the engine simulates no contacts itself).
        public Collision(Collider collider) { m_Collider = collider; }

        public Collider collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Vector3 relativeVelocity { get; set; }
    }
}
