// Stand-in for DOTween (Demigiant): ShortcutExtensions, the Transform shortcuts the game uses.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Every shortcut records its starting value in the first callback. In the second callback it
    /// sets from + (end - from) * p, where p is the progress passed in. DOBlendableMoveBy instead
    /// adds byValue times only the progress gained since its last step, so several moves on one
    /// Transform add up. DORotate slerps from the recorded rotation to Quaternion.Euler(endValue).
    /// </summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Tweener.Create(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => from = target.position,
                p => target.position = from + (endValue - from) * p);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Tweener.Create(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => from = target.localPosition,
                p => target.localPosition = from + (endValue - from) * p);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Tweener.Create(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => from = target.localPosition.x,
                p => { Vector3 v = target.localPosition; v.x = from + (endValue - from) * p; target.localPosition = v; });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Tweener.Create(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => from = target.localPosition.y,
                p => { Vector3 v = target.localPosition; v.y = from + (endValue - from) * p; target.localPosition = v; });
        }

        /// <summary>Moves by byValue, adding each step to the position, so it blends with other moves.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            float last = 0f;
            return Tweener.Create(new Tweener(), target, duration,
                () => last = 0f,
                p => { target.position = target.position + byValue * (p - last); last = p; });
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = Quaternion.identity;
            Quaternion to = Quaternion.Euler(endValue);
            return Tweener.Create(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), target, duration,
                () => from = target.rotation,
                p => target.rotation = Quaternion.Slerp(from, to, p));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Tweener.Create(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration,
                () => from = target.localScale,
                p => target.localScale = from + (endValue - from) * p);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Pauses the tweens of this target; returns how many.</summary>
        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }
    }
}
