// Stand-in for UnityEngine.AudioSource (Unity engine): plays for as long as a clip would; makes no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_Start;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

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

        public void Play()
        {
            m_Playing = true;
            m_Start = Time.time;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
