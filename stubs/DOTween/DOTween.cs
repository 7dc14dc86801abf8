// Stand-in for DOTween (Demigiant): the tween manager, driven by StandIn.Engine.TweenUpdate each tick.
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps live tweens in one static list, hooked to StandIn.Engine.TweenUpdate on first use.
    /// Each tick skips paused tweens, drops those with destroyed targets, advances the rest, and
    /// removes finished ones before calling OnComplete.
    /// </summary>
    public delegate void TweenCallback();

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();

        static DOTween()
        {
            StandIn.Engine.TweenUpdate += Update;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Kills every tween.</summary>
        public static void Clear(bool destroy = false)
        {
            // destroy is ignored here; in DOTween, true also destroys DOTween's GameObject.
            s_tweens.Clear();
        }

        /// <summary>Sends the tweens of this target to their end at once; callbacks only when asked.</summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int count = 0;
            foreach (Tween t in s_tweens.ToArray())
            {
                if (t.m_target == null || !t.m_target.Equals(targetOrId)) continue;
                t.Goto(t.Duration);
                s_tweens.Remove(t);
                if (withCallbacks && t.m_onComplete != null) t.m_onComplete();
                count++;
            }
            return count;
        }

        internal static int Pause(object target)
        {
            int count = 0;
            foreach (Tween t in s_tweens)
            {
                if (t.m_target == null || !t.m_target.Equals(target) || t.m_paused) continue;
                t.m_paused = true;
                count++;
            }
            return count;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            s_tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            s_tweens.Remove(t);
        }

        static void Update(float deltaTime)
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                if (!s_tweens.Contains(t) || t.m_paused) continue;
                // Safe mode: a tween whose target was destroyed is killed silently, one that fails is killed.
                if (t.TargetDestroyed())
                {
                    s_tweens.Remove(t);
                    continue;
                }
                bool complete;
                try
                {
                    complete = t.Goto(t.m_elapsed + deltaTime);
                }
                catch
                {
                    s_tweens.Remove(t);
                    throw;
                }
                if (complete)
                {
                    s_tweens.Remove(t);
                    if (t.m_onComplete != null) t.m_onComplete();
                }
            }
        }
    }
}
