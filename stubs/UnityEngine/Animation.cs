// Stand-in for UnityEngine.Animation (Unity engine, legacy): records the clips it is asked to play; each plays for ClipLength seconds.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        // Every clip counts as this many seconds long.
        public const float ClipLength = 1f;

        private List<string> m_Calls;
        private string m_Playing;
        private float m_Start;

        // Stand-in: what the Animation was asked, oldest first ("Play SelectMode", "Stop").
        public List<string> Calls { get { return m_Calls ?? (m_Calls = new List<string>()); } }

        public bool isPlaying { get { return m_Playing != null && Time.time - m_Start < ClipLength; } }

        public bool Play()
        {
            Calls.Add("Play");
            return Begin("");
        }

        public bool Play(string animation)
        {
            Calls.Add("Play " + animation);
            return Begin(animation);
        }

        public void Stop()
        {
            Calls.Add("Stop");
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
