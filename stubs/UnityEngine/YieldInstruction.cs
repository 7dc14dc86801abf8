// Stand-in for UnityEngine.YieldInstruction, WaitForSeconds, WaitForEndOfFrame and CustomYieldInstruction (Unity engine): what a coroutine may yield.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Resumes once this many scaled seconds have passed.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    // Resumes at the end of the frame, after LateUpdate.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Resumes once keepWaiting is false (checked each frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }
}
