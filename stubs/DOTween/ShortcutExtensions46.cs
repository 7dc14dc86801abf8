// Stand-in for DOTween (Demigiant): ShortcutExtensions46, the uGUI shortcuts the game uses.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// The uGUI shortcuts share the linear from-to pattern. DOText puts a growing prefix of
    /// endValue over whatever remains of the old text, and gives exactly endValue once progress
    /// reaches 1.
    /// </summary>
    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = Vector2.zero;
            return Tweener.Create(new Tweener(), target, duration,
                () => from = target.anchoredPosition,
                p => target.anchoredPosition = from + (endValue - from) * p);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        /// <summary>Writes endValue over the start text, character by character.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            string from = "";
            return Tweener.Create(new Tweener(), target, duration,
                () => from = target.text ?? "",
                p =>
                {
                    int n = (int)System.Math.Round(endValue.Length * p);
                    target.text = p >= 1f ? endValue : endValue.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
                });
        }

        static Tweener Fade(Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return Tweener.Create(new Tweener(), target, duration,
                () => from = target.color.a,
                p => { Color c = target.color; c.a = from + (endValue - from) * p; target.color = c; });
        }
    }
}
