// Stand-in for UnityEngine.ParticleSystem (Unity engine): records Play/Stop; emits nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private List<string> m_Calls;

        // Stand-in: what the system was asked, oldest first ("Play", "Stop").
        public List<string> Calls { get { return m_Calls ?? (m_Calls = new List<string>()); } }

        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true)
        {
            Calls.Add("Play");
            isPlaying = true;
        }
    }
}
