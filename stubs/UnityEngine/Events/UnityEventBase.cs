// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine): the listener list behind UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        private readonly List<System.Delegate> m_Calls = new List<System.Delegate>();

        protected void Add(System.Delegate call) { m_Calls.Add(call); }

        protected void Remove(System.Delegate call) { m_Calls.RemoveAll(c => c.Equals(call)); }

        // Listeners added or removed while invoking take effect on the next Invoke.
        protected System.Delegate[] Snapshot() { return m_Calls.ToArray(); }

        public void RemoveAllListeners() { m_Calls.Clear(); }
    }
}
