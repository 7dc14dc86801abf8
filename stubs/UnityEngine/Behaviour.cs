// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled; enabling and disabling call OnEnable/OnDisable.
using StandIn;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        // Life-cycle state kept by StandIn.Engine.
        internal bool m_awoken;
        internal bool m_enableCalled;
        internal bool m_started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (m_gameObject != null)
                {
                    Engine.SyncBehaviour(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy; } }
    }
}
