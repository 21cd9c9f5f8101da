// Stand-in for the DOTween package (DG.Tweening): tweens that really interpolate, linearly, over the
// engine's simulated time, then run OnComplete. A tween whose target was destroyed is dropped.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear }

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal System.Action<float> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Add(null, duration, t => setter(start + (endValue - start) * t));
        }

        internal static Tweener Add(Object target, float duration, System.Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Tick(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target is Object o && !o) { tweens.Remove(tween); continue; }
                tween.elapsed += deltaTime;
                float t = tween.duration <= 0 ? 1 : System.Math.Min(1, tween.elapsed / tween.duration);
                Engine.Call(() => tween.apply(t));
                if (t < 1) continue;
                tweens.Remove(tween);
                if (tween.onComplete != null) Engine.Call(() => tween.onComplete());
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localScale;
            return DOTween.Add(target, duration, t => target.localScale = start + (endValue - start) * t);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            var start = target.color;
            return DOTween.Add(target, duration, t => target.color = new Color(start.r, start.g, start.b, start.a + (endValue - start.a) * t));
        }
    }
}
