// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine): the listener list behind UnityEvent, with the persistent
// calls that a prefab view wires (Unity's inspector-set onClick: a target component, a method, an optional argument).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        internal class PersistentCall
        {
            public Object m_Target;
            public string m_MethodName;
            public string m_Argument;
        }

        [NonSerialized]
        private readonly List<System.Delegate> m_Calls = new List<System.Delegate>();

        // Copied with the object (Instantiate points each target into the copy).
        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void Add(System.Delegate call) { m_Calls.Add(call); }

        protected void Remove(System.Delegate call) { m_Calls.RemoveAll(c => c.Equals(call)); }

        // Listeners added or removed while invoking take effect on the next Invoke.
        protected System.Delegate[] Snapshot() { return m_Calls.ToArray(); }

        public void RemoveAllListeners() { m_Calls.Clear(); }

        internal void AddPersistentListener(Object target, string methodName, string argument)
        {
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName, m_Argument = argument });
        }

        // Persistent calls run first, as Unity runs them; a call with no argument of its own passes on the event's (dynamic).
        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                Behaviour behaviour = call.m_Target as Behaviour;
                if (call.m_Target == null || (behaviour != null && !behaviour.enabled))
                {
                    continue;
                }
                object[] args = call.m_Argument == null ? eventArgs : new object[] { call.m_Argument };
                MethodInfo method = Array.Find(call.m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public),
                    m => m.Name == call.m_MethodName && m.GetParameters().Length == args.Length);
                if (method == null)
                {
                    throw new MissingMethodException(call.m_Target.GetType().Name, call.m_MethodName);
                }
                ParameterInfo[] ps = method.GetParameters();
                for (int i = 0; i < ps.Length; i++)
                {
                    args[i] = args[i] is string && ps[i].ParameterType != typeof(string)
                        ? Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture) : args[i];
                }
                method.Invoke(call.m_Target, args);
            }
        }
    }
}
