// Stand-in for UnityEngine.NavMeshAgent (Unity engine): walks its transform straight to the destination, no navmesh.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public float radius { get; set; } = 0.5f;
        public bool updateRotation { get; set; } = true;

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        // Like Unity, only an active, enabled agent takes a destination.
        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
        }

        private void Update()
        {
            if (!m_HasPath)
            {
                return;
            }
            Vector3 pos = transform.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist < 1E-4f)
            {
                return;
            }
            // Full speed from the first frame; Unity's agent speeds up and slows down by its
            // acceleration.
            float step = Mathf.Min(speed * Time.deltaTime, dist);
            Vector3 dir = to / dist;
            transform.position = pos + dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1E-6f)
            {
                // Turns at once; Unity turns at most angularSpeed degrees per second.
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }

        // A disabled agent drops its path.
        private void OnDisable()
        {
            ResetPath();
        }
    }
}
