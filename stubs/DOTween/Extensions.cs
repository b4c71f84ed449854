// Stand-in for DOTween's extension methods: tween settings and control, and the shortcuts on engine components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t.SetEase(ease, 1.70158f, 0);
        }

        // period is in seconds, as DOTween reads it for the elastic eases.
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
                t.amplitude = amplitude;
                t.period = period;
            }
            return t;
        }

        // loops -1 is infinite.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Add(t, null);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            return s.AddInterval(interval);
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s.Add(null, callback);
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            t?.Kill(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.playing = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.playing = true;
            }
            return t;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.playing && !t.killed;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && !t.killed;
        }
    }

    public static class ShortcutExtensions
    {
        internal static Tweener Make(object target, float duration, Func<float[]> get, Action<float[]> set, float[] end, bool blend = false, bool wrap = false)
        {
            return DOTween.Add(new Tweener { target = target, duration = duration, get = get, set = set, end = end, blend = blend, wrap = wrap });
        }

        internal static float[] F(Vector3 v)
        {
            return new[] { v.x, v.y, v.z };
        }

        internal static Vector3 V(float[] a)
        {
            return new Vector3(a[0], a[1], a[2]);
        }

        static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return Make(target, duration, () => new[] { get() }, a => set(a[0]), new[] { end });
        }

        static Tweener Tint(object target, float duration, Func<Color> get, Action<Color> set, Color end)
        {
            return Make(target, duration, () => { Color c = get(); return new[] { c.r, c.g, c.b, c.a }; }, a => set(new Color(a[0], a[1], a[2], a[3])), new[] { end.r, end.g, end.b, end.a });
        }

        static Tweener Alpha(object target, float duration, Func<Color> get, Action<Color> set, float end)
        {
            return Make(target, duration, () => new[] { get().a }, a => { Color c = get(); c.a = a[0]; set(c); }, new[] { end });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Alpha(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Alpha(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Alpha(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Alpha(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, duration, () => target.alpha, v => target.alpha = v, endValue);
        }

        public static Tweener DOColor(this Camera target, Color endValue, float duration)
        {
            return Tint(target, duration, () => target.backgroundColor, c => target.backgroundColor = c, endValue);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Tint(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Tint(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return Tint(target, duration, () => target.GetColor(property), c => target.SetColor(property, c), endValue);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Tint(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return Tint(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Float(target, duration, () => target.fieldOfView, v => target.fieldOfView = v, endValue);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Float(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue);
        }

        /// <summary>
        /// The snapping argument is ignored by this shortcut and by the other move, anchor, size
        /// and shake shortcuts in this stub; in DOTween, true rounds every tweened value to a whole
        /// number.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => F(target.localPosition), a => target.localPosition = V(a), F(endValue));
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => F(target.anchoredPosition3D), a => target.anchoredPosition3D = V(a), F(endValue));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => new[] { target.sizeDelta.x, target.sizeDelta.y }, a => target.sizeDelta = new Vector2(a[0], a[1]), new[] { endValue.x, endValue.y });
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Make(target, duration, null, a => target.localPosition += V(a), F(byValue), blend: true);
        }

        // Fast takes the shortest way on each axis; world Euler angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(target, duration, () => F(target.eulerAngles), a => target.eulerAngles = V(a), F(endValue), wrap: mode == RotateMode.Fast);
        }

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(target, duration, null, a => target.localRotation = target.localRotation * Quaternion.Euler(V(a)), F(byValue), blend: true);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () => F(target.localScale), a => target.localScale = V(a), F(endValue));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Moves the local position through random points about where it started (shrinking when fadeOut), ending there.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // The randomness argument is ignored here, so each point takes a fully random
            // direction; in DOTween, randomness limits by how many degrees each shake direction
            // may turn from the previous one.
            var random = new System.Random();
            int n = Math.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                var d = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
                float length = Math.Max(1e-3f, (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z));
                points[i] = d * (strength * (fadeOut ? 1 - (float)i / n : 1) / length);
            }
            var origin = new Vector3();
            return Make(target, duration, () => { origin = target.localPosition; return new[] { 0f }; }, a =>
            {
                float f = Math.Clamp(a[0], 0, 1) * n;
                int i = Math.Min((int)f, n - 1);
                target.localPosition = origin + points[i] + (points[i + 1] - points[i]) * (f - i);
            }, new[] { 1f }).SetEase(Ease.Linear);
        }

        // Pauses the root tweens whose target or id is this component.
        public static int DOPause(this Component target)
        {
            return DOTween.Each(target, t => t.playing = false);
        }
    }
}
