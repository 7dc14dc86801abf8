// Stand-in for UnityEngine.Animator (Unity engine): keeps the state and the parameters it is sent; no clips are played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Every state counts as a clip of this many seconds for normalizedTime.
        public const float StateLength = 1f;

        private Dictionary<string, int> m_Ints;
        private Dictionary<string, bool> m_Bools;
        private string m_State = "";
        private float m_StateStart;

        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }

        private Dictionary<string, int> Ints { get { return m_Ints ?? (m_Ints = new Dictionary<string, int>()); } }
        private Dictionary<string, bool> Bools { get { return m_Bools ?? (m_Bools = new Dictionary<string, bool>()); } }

        private void Enter(string state)
        {
            m_State = state ?? "";
            m_StateStart = Time.time;
        }

        // Unity restarts an Animator from its default state when it is enabled again.
        private void OnEnable()
        {
            m_StateStart = Time.time;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Enter(stateName);
        }

        public void SetBool(string name, bool value)
        {
            Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool v;
            return Bools.TryGetValue(name, out v) && v;
        }

        public void SetInteger(string name, int value)
        {
            Ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int v;
            return Ints.TryGetValue(name, out v) ? v : 0;
        }

        // No float parameter is ever set.
        public float GetFloat(string name) { return 0f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float t = (Time.time - m_StateStart) * speed / StateLength;
            return new AnimatorStateInfo(m_State, t < 0f ? 0f : t, StateLength);
        }
    }
}
