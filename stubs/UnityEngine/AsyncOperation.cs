// Stand-in for UnityEngine.AsyncOperation and ResourceRequest (Unity engine): scene loads finish in StandIn.Engine.Tick.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        internal float m_progress;

        public bool isDone { get { return m_isDone; } }

        // A scene load stops at 0.9 while allowSceneActivation is false.
        public float progress { get { return m_progress; } }

        public bool allowSceneActivation { get; set; } = true;
    }

    public class ResourceRequest : AsyncOperation
    {
    }
}
