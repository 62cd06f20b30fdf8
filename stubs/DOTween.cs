// Replacement for DOTween (DG.Tweening), written from the calls in src/: each tween moves its value
// frame by frame in the player loop over its duration to the end value, eased (OutQuad unless set).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutQuint, InOutQuart }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool eased = true;
        internal Action<float> apply;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> running = new List<Tween>();

        internal static Tweener Start(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            running.Add(t);
            return t;
        }

        /// <summary>
        /// Advances every tween; a zero duration ends on the first update, a dead target ends it.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (var t in running.ToArray())
            {
                if (!t.target)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                float p = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.apply(t.eased ? Eased(t.ease, p) : p);
                if (p >= 1) running.Remove(t);
            }
        }

        static float Eased(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.OutQuint:
                    return 1 - (float)Math.Pow(1 - p, 5);
                case Ease.InOutQuart:
                    return p < 0.5f ? 8 * p * p * p * p : 1 - (float)Math.Pow(2 - 2 * p, 4) / 2;
                default:
                    return 1 - (1 - p) * (1 - p);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = t.position;
            return TweenManager.Start(t, duration, p => t.position = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            float from = t.position.y;
            return TweenManager.Start(t, duration, p =>
            {
                Vector3 pos = t.position;
                pos.y = from + (endValue - from) * p;
                t.position = pos;
            });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = t.localPosition;
            return TweenManager.Start(t, duration, p => t.localPosition = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            Quaternion from = t.rotation, to = Quaternion.Euler(endValue);
            return TweenManager.Start(t, duration, p => t.rotation = Quaternion.SlerpUnclamped(from, to, p));
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            Quaternion from = t.localRotation, to = Quaternion.Euler(endValue);
            return TweenManager.Start(t, duration, p => t.localRotation = Quaternion.SlerpUnclamped(from, to, p));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = t.localScale;
            return TweenManager.Start(t, duration, p => t.localScale = Vector3.LerpUnclamped(from, endValue, p));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(Vector3.one * endValue, duration);
        }

        /// <summary>
        /// Swings the scale out by punch and back vibrato times, dying away, and ends where it began.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity = 1)
        {
            Vector3 from = t.localScale;
            // The elasticity argument is never read: the scale swings as a sine of vibrato cycles
            // whose size falls linearly to zero, while DOTween uses elasticity to set how far back
            // past the start each swing goes. With vibrato 2 at p = 0.125 the offset is sin(π/2) ×
            // 0.875 = 0.875 of punch.
            var tween = TweenManager.Start(t, duration, p =>
                t.localScale = from + punch * (float)(Math.Sin(Math.PI * 2 * vibrato * p) * (1 - p)));
            tween.eased = false;
            return tween;
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            float from = g.alpha;
            return TweenManager.Start(g, duration, p => g.alpha = from + (endValue - from) * p);
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            float from = image.color.a;
            return TweenManager.Start(image, duration, p =>
            {
                Color c = image.color;
                c.a = from + (endValue - from) * p;
                image.color = c;
            });
        }
    }
}
