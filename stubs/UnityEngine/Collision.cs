// Stand-in for UnityEngine.Collision (Unity engine): what OnCollisionEnter is told about the other body.
namespace UnityEngine
{
    public class Collision
    {
        private Collider m_Collider;

        public Collision() { }

        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
    }
}
