// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine): the state an Animator stand-in was last sent to.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private string m_Name;
        private float m_NormalizedTime;
        private float m_Length;

        internal AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            m_Name = name;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
        }

        // Whole loops done plus the part of the current one (the stand-in's clips last Animator.StateLength seconds).
        public float normalizedTime { get { return m_NormalizedTime; } }
    }
}
