// Stand-in for UnityEngine.AudioSource (Unity engine): records what it is asked to play; makes no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private List<string> m_Calls;
        private bool m_Playing;
        private float m_Start;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        // Stand-in: what the source was asked, oldest first ("Play clipName", "PlayOneShot clipName", "Stop").
        public List<string> Calls { get { return m_Calls ?? (m_Calls = new List<string>()); } }

        // Plays until stopped, or until the clip's length has passed when not looping.
        public bool isPlaying
        {
            get
            {
                if (!m_Playing)
                {
                    return false;
                }
                return loop || (clip != null && Time.time - m_Start < clip.length);
            }
        }

        private static string NameOf(AudioClip c) { return c != null ? c.name : "null"; }

        public void Play()
        {
            Calls.Add("Play " + NameOf(clip));
            m_Playing = true;
            m_Start = Time.time;
        }

        public void Pause()
        {
            Calls.Add("Pause");
            m_Playing = false;
        }

        public void Stop()
        {
            Calls.Add("Stop");
            m_Playing = false;
        }
    }
}
