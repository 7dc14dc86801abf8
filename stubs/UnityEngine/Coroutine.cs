// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine, stepped by StandIn.Engine; yielding it waits for its end.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        // Nested IEnumerators run on top of the one that yielded them.
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_waitFrame;
        internal double m_until;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            m_owner = owner;
            m_root = root;
            m_stack.Push(root);
        }
    }
}
