// Stand-in for UnityEngine.Animation (Unity engine, legacy): a clip it is asked to play plays for ClipLength seconds; nothing is shown.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        // Every clip counts as this many seconds long.
        public const float ClipLength = 1f;

        private string m_Playing;
        private float m_Start;

        public bool isPlaying { get { return m_Playing != null && Time.time - m_Start < ClipLength; } }

        public bool Play()
        {
            return Begin("");
        }

        public bool Play(string animation)
        {
            return Begin(animation);
        }

        public void Stop()
        {
            m_Playing = null;
        }

        private bool Begin(string animation)
        {
            m_Playing = animation ?? "";
            m_Start = Time.time;
            return true;
        }
    }
}
