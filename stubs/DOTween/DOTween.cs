// Stand-in for DG.Tweening.DOTween (DOTween): creates tweens and moves every live one each frame
// from UnityEngine.Host.Frame with Time.deltaTime; a world reset kills them all.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum LoopType { Yoyo }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            Host.Frame += Step;
            Host.Reset += KillAll;
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            // Eases linearly and takes the start color at creation; DOTween defaults to OutQuad
            // and reads the start when the tween starts.
            Color start = getter();
            var tween = new Tweener(t => setter(new Color(
                start.r + (endValue.r - start.r) * t, start.g + (endValue.g - start.g) * t,
                start.b + (endValue.b - start.b) * t, start.a + (endValue.a - start.a) * t)), duration);
            _tweens.Add(tween);
            return tween;
        }

        public static void KillAll()
        {
            foreach (var tween in _tweens.ToArray()) tween.Kill();
        }

        internal static void Remove(Tween tween) => _tweens.Remove(tween);

        private static void Step()
        {
            foreach (var tween in _tweens.ToArray()) tween.Step(Time.deltaTime);
        }
    }
}
