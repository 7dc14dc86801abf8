// Stand-in for UnityEngine.Component (Unity engine): what is attached to a GameObject, with the lookups Unity gives it.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject != null ? m_gameObject.m_transform : this as Transform; } }

        // A component's name is its GameObject's.
        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set
            {
                if (m_gameObject != null)
                {
                    m_gameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        // Old shortcuts (Unity 4) for GetComponent<Renderer>() and GetComponent<AudioSource>().
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        /// <summary>
        /// Unity marks these two shortcuts obsolete and throws from them; here both still return
        /// whatever GetComponent finds.
        /// </summary>
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
    }
}
