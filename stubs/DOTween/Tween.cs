// Stand-in for DOTween (Demigiant): Tween, Tweener, TweenerCore and Sequence, the tween objects.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object m_target;
        internal float m_elapsed;
        internal bool m_paused;
        internal Ease m_ease = Ease.OutQuad;
        internal TweenCallback m_onComplete;

        internal abstract float Duration { get; }

        /// <summary>Moves the tween to this time from its start; true once it has reached its end.</summary>
        internal abstract bool Goto(float time);

        internal virtual bool TargetDestroyed()
        {
            UnityEngine.Object o = m_target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }
    }

    public class Tweener : Tween
    {
        float m_duration;
        bool m_started;
        Action m_startup;
        Action<float> m_apply;

        /// <summary>startup reads the start value when the tween first plays; apply sets the property at an eased 0..1.</summary>
        internal static T Create<T>(T t, object target, float duration, Action startup, Action<float> apply) where T : Tweener
        {
            t.m_target = target;
            t.m_duration = duration;
            t.m_startup = startup;
            t.m_apply = apply;
            return DOTween.Add(t);
        }

        internal override float Duration { get { return m_duration; } }

        internal override bool Goto(float time)
        {
            m_elapsed = time;
            if (!m_started)
            {
                m_started = true;
                m_startup();
            }
            float p = m_duration > 0f ? Math.Min(time / m_duration, 1f) : 1f;
            m_apply(EaseValue(m_ease, p));
            return p >= 1f;
        }

        static float EaseValue(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InCubic: return p * p * p;
                case Ease.InOutQuart: return p < 0.5f ? 8f * p * p * p * p : 1f - 8f * (p - 1f) * (p - 1f) * (p - 1f) * (p - 1f);
                default: return -p * (p - 2f); // OutQuad, DOTween's default
            }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_items = new List<Tween>();
        readonly List<float> m_starts = new List<float>();
        float m_duration;
        int m_next;

        internal Sequence()
        {
            m_ease = Ease.Linear;
        }

        internal override float Duration { get { return m_duration; } }

        internal void Append(Tween t)
        {
            // A nested tween is played by its sequence only.
            DOTween.Remove(t);
            m_items.Add(t);
            m_starts.Add(m_duration);
            m_duration += t.Duration;
        }

        /// <summary>True when a tween still to play has lost its target: the whole sequence is then killed.</summary>
        internal override bool TargetDestroyed()
        {
            for (int i = m_next; i < m_items.Count; i++)
            {
                if (m_items[i].TargetDestroyed()) return true;
            }
            return false;
        }

        internal override bool Goto(float time)
        {
            m_elapsed = time;
            while (m_next < m_items.Count && time >= m_starts[m_next])
            {
                Tween t = m_items[m_next];
                if (!t.Goto(time - m_starts[m_next])) break;
                m_next++;
                if (t.m_onComplete != null) t.m_onComplete();
            }
            return m_next >= m_items.Count;
        }
    }
}

namespace DG.Tweening.Core
{
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
