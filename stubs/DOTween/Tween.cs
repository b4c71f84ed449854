// Stand-in for DOTween's core (DG.Tweening): tweens and sequences that interpolate, ticked by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only these nine eases exist in this stub; DOTween's Ease also has Cubic, Quart, Quint, Expo,
    /// Circ, Back and other curves.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InElastic, OutElastic, InOutBounce }
    public enum LoopType { Restart, Yoyo, Incremental }
    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal const float Eps = 1e-4f;
        public object id;
        public object target;
        public float timeScale = 1;
        internal float duration, elapsed, pos = -1, amplitude = 1.70158f, period;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease;
        internal bool started, playing = true, killed, nested;

        // Length of all loops; an infinite count stands as int.MaxValue (as inside a sequence).
        internal float Full => duration <= 0 ? 0 : duration * (loops < 0 ? int.MaxValue : loops);

        // Root tweens only: advance by dt; a destroyed target or a throwing setter kills the tween (safe mode).
        internal void Step(float dt)
        {
            if (killed || !playing)
            {
                return;
            }
            try
            {
                // Errors are always caught and end the tween here; DOTween does this only while
                // DOTween.useSafeMode is on, which is its default.
                if (target is UnityEngine.Object o && o == null)
                {
                    throw new InvalidOperationException("target destroyed");
                }
                elapsed += dt * timeScale;
                float full = Full;
                bool done = elapsed >= full - Eps;
                Goto(done ? full : elapsed);
                if (done)
                {
                    Kill(false);
                }
            }
            catch (Exception)
            {
                Kill(false);
            }
        }

        // Renders the tween at time t (over all its loops).
        internal void Goto(float t)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            pos = t;
            int n = loops < 0 ? int.MaxValue : loops;
            int idx = duration <= 0 ? 0 : (int)Math.Min(n - 1, Math.Floor(t / duration));
            if (idx < loop)
            {
                loop = idx;
                Rewind();
            }
            while (loop < idx && !killed)
            {
                NextLoop();
                loop++;
            }
            float p = duration <= 0 ? 1 : Math.Clamp((t - idx * duration) / duration, 0, 1);
            Render(Forward ? p : 1 - p);
        }

        internal bool Forward => loopType != LoopType.Yoyo || (loop & 1) == 0;

        internal float Eased(float p)
        {
            return Easing.Evaluate(ease, p, amplitude, period, duration);
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Render(float p);

        internal virtual void NextLoop()
        {
        }

        internal virtual void Rewind()
        {
        }

        // For an Incremental loop of the parent: the next loop starts from where this one ended.
        internal virtual void Rebase()
        {
            pos = -1;
            loop = 0;
        }

        internal virtual void Kill(bool complete)
        {
            if (killed)
            {
                return;
            }
            if (complete && loops >= 0)
            {
                try
                {
                    Goto(Full);
                }
                catch (Exception)
                {
                }
            }
            killed = true;
            DOTween.active.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        internal Func<float[]> get;
        internal Action<float[]> set;
        internal float[] end, from, change, cur;
        internal bool blend, wrap;

        internal Tweener()
        {
            ease = Ease.OutQuad;
        }

        // Start values are read when the tween starts. A blendable tween goes from 0 to `end` and hands its setter the change.
        internal override void Startup()
        {
            from = blend ? new float[end.Length] : get();
            change = new float[end.Length];
            for (int i = 0; i < end.Length; i++)
            {
                change[i] = blend ? end[i] : end[i] - from[i];
                if (wrap)
                {
                    change[i] = ((change[i] % 360) + 540) % 360 - 180;
                }
            }
            cur = (float[])from.Clone();
        }

        internal override void Render(float p)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                throw new InvalidOperationException("target destroyed");
            }
            float e = Eased(p) + (loopType == LoopType.Incremental ? loop : 0);
            var v = new float[from.Length];
            var d = new float[from.Length];
            for (int i = 0; i < v.Length; i++)
            {
                v[i] = from[i] + change[i] * e;
                d[i] = v[i] - cur[i];
            }
            cur = v;
            set(blend ? d : v);
        }

        internal override void Rebase()
        {
            if (!started)
            {
                return;
            }
            base.Rebase();
            if (blend)
            {
                cur = new float[end.Length];
            }
            else
            {
                from = (float[])cur.Clone();
            }
        }
    }

    public sealed class Sequence : Tween
    {
        class Item
        {
            public float at, full;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> items = new List<Item>();
        float lastAt;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        // Appending to a started or killed sequence, or appending null or a nested tween, does nothing.
        internal Sequence Add(Tween tween, TweenCallback callback)
        {
            if (started || killed || (tween == null && callback == null) || (tween != null && (tween.nested || tween.killed)))
            {
                return this;
            }
            if (tween != null)
            {
                tween.nested = true;
                DOTween.active.Remove(tween);
            }
            var item = new Item { at = duration, full = tween == null ? 0 : tween.Full, tween = tween, callback = callback };
            items.Add(item);
            duration += item.full;
            return this;
        }

        internal Sequence AddInterval(float interval)
        {
            if (!started && !killed && interval > 0)
            {
                duration += interval;
            }
            return this;
        }

        internal override void Render(float p)
        {
            // Moving backwards, the nested tweens are visited last first, so the earliest start value wins.
            float at = Eased(p) * duration;
            bool back = at < lastAt;
            lastAt = at;
            for (int i = 0; i < items.Count && !killed; i++)
            {
                var it = items[back ? items.Count - 1 - i : i];
                if (it.callback != null)
                {
                    if (Forward && !it.fired && at >= it.at - Eps)
                    {
                        it.fired = true;
                        try
                        {
                            it.callback();
                        }
                        catch (Exception e)
                        {
                            Debug.LogWarning("DOTween: callback error: " + e);
                        }
                    }
                    continue;
                }
                float lt = at - it.at;
                if (lt < -Eps)
                {
                    if (it.tween.started && it.tween.pos != 0)
                    {
                        it.tween.Goto(0);
                    }
                    continue;
                }
                lt = lt > it.full - Eps ? it.full : Math.Max(lt, 0);
                if (lt != it.tween.pos)
                {
                    it.tween.Goto(lt);
                }
            }
        }

        internal override void NextLoop()
        {
            Render(Forward ? 1 : 0);
            if (loopType == LoopType.Restart)
            {
                Rewind();
            }
            else if (loopType == LoopType.Incremental)
            {
                RebaseItems();
            }
            foreach (var it in items)
            {
                it.fired = false;
            }
        }

        // Restart: the nested tweens go back to their start, last first, so blendable changes are undone.
        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].fired = false;
                if (items[i].tween != null && items[i].tween.started)
                {
                    items[i].tween.Goto(0);
                }
            }
            lastAt = 0;
        }

        internal override void Rebase()
        {
            base.Rebase();
            RebaseItems();
        }

        void RebaseItems()
        {
            lastAt = 0;
            foreach (var it in items)
            {
                it.fired = false;
                it.tween?.Rebase();
            }
        }

        internal override void Kill(bool complete)
        {
            base.Kill(complete);
            foreach (var it in items)
            {
                it.tween?.Kill(false);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            // The unscaled delta is never used, and each tween's delta is scaled only by its own
            // timeScale; DOTween can run a tween on unscaled time through SetUpdate and also
            // applies a global DOTween.timeScale.
            Engine.Tick += (scaled, unscaled) =>
            {
                foreach (var t in active.ToArray())
                {
                    t.Step(scaled);
                }
            };
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            active.Add(tween);
            return tween;
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new Tweener { duration = duration, get = () => new[] { getter() }, set = a => setter(a[0]), end = new[] { endValue } });
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new Tweener { duration = duration, get = () => new[] { startValue }, set = a => setter(a[0]), end = new[] { endValue } });
        }

        // Applies op to every root tween whose target or id is targetOrId; returns how many.
        internal static int Each(object targetOrId, Action<Tween> op)
        {
            int n = 0;
            foreach (var t in active.ToArray())
            {
                if (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))
                {
                    op(t);
                    n++;
                }
            }
            return n;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return Each(targetOrId, t => t.Kill(complete));
        }

        // For the host's fresh start (Engine.Reset): no tween outlives the objects it belonged to.
        internal static void KillAll()
        {
            foreach (var t in active.ToArray())
            {
                t.Kill(false);
            }
        }
    }

    static class Easing
    {
        internal static float Evaluate(Ease ease, float t, float amplitude, float period, float duration)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2);
                case Ease.InElastic:
                case Ease.OutElastic:
                    return Elastic(ease == Ease.InElastic, t, amplitude, period <= 0 || duration <= 0 ? 0.3f : period / duration);
                case Ease.InOutBounce:
                    return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                default:
                    return t;
            }
        }

        // Penner's elastic curves; the period is in seconds of the tween (here normalised by its duration).
        static float Elastic(bool isIn, float t, float a, float p)
        {
            if (t <= 0 || t >= 1)
            {
                return t <= 0 ? 0 : 1;
            }
            float s = p / 4;
            if (a < 1)
            {
                a = 1;
            }
            else
            {
                s = p / (2 * (float)Math.PI) * (float)Math.Asin(1 / a);
            }
            if (isIn)
            {
                t -= 1;
                return -(a * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t - s) * 2 * Math.PI / p));
            }
            return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * 2 * Math.PI / p) + 1;
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2 / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
