// Stand-in for DOTween (Demigiant): TweenSettingsExtensions, the chained settings.
namespace DG.Tweening
{
    /// <summary>
    /// Setters store onto the tween and return it.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Append(t);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_ease = ease;
            return t;
        }
    }
}
