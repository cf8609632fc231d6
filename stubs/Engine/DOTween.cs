// Stand-in for DOTween (DG.Tweening): tweens wait their delay and run their duration in the engine stand-in's frame time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutBack
    }

    public enum RotateMode
    {
        FastBeyond360
    }

    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T x);

    public class Tween
    {
        internal object target;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal bool relative;
        internal TweenCallback onComplete;
        internal Action begin, from;
        internal Action<float> apply;
        bool begun;

        /// <summary>A tween of a value from what it holds when the delay has passed to endValue.</summary>
        internal static Tween Make<T>(object target, Func<T> get, Action<T> set, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            Tween tween = new Tween { target = target, duration = duration };
            T start = default(T), end = endValue;
            tween.begin = () =>
            {
                start = get();
                end = tween.relative ? add(start, endValue) : endValue;
            };
            tween.apply = t => set(lerp(start, end, t));
            tween.from = () =>
            {
                T had = get();
                set(endValue);
                endValue = had;
            };
            DOTween.active.Add(tween);
            return tween;
        }

        /// <summary>Moves the tween on; true once it has ended.</summary>
        internal virtual bool Tick(float seconds)
        {
            elapsed += seconds;
            if (elapsed < delay)
                return false;
            if (!begun)
            {
                begun = true;
                begin();
            }
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(t);
            if (t < 1)
                return false;
            if (loops < 0 || --loops > 0)
            {
                elapsed = delay;
                return false;
            }
            if (onComplete != null)
                onComplete();
            return true;
        }

        /// <summary>Sets the given value at once and ends on the value the property had.</summary>
        public Tween From()
        {
            from();
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>
        /// The ease is ignored here, so every tween runs linearly, unlike DOTween, which applies
        /// the chosen curve such as OutBack.
        /// </summary>
        public Tween SetEase(Ease ease)
        {
            return this;
        }

        public Tween SetRelative()
        {
            relative = true;
            return this;
        }

        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public void Restart()
        {
            elapsed = 0;
            begun = false;
            if (!DOTween.active.Contains(this))
                DOTween.active.Add(this);
        }
    }

    /// <summary>Runs its tweens in turn.</summary>
    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.active.Remove(tween);
            tweens.Add(tween);
            return this;
        }

        /// <summary>
        /// The sequence's own delay and loops are never read here, so it starts on its first tick
        /// and runs once, unlike DOTween, which honours SetDelay and SetLoops on a sequence.
        /// </summary>
        internal override bool Tick(float seconds)
        {
            while (tweens.Count > 0)
            {
                if (!tweens[0].Tick(seconds))
                    return false;
                tweens.RemoveAt(0);
                seconds = 0;
            }
            if (onComplete != null)
                onComplete();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Tween.Make(null, () => getter(), x => setter(x), endValue, duration, Color.Lerp,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            active.Add(s);
            return s;
        }

        public static void Kill(object target)
        {
            active.RemoveAll(t => t.target == target);
        }

        /// <summary>Runs the frame's share of every tween; a tween on a destroyed object goes.</summary>
        internal static void Tick(float seconds)
        {
            foreach (Tween t in active.ToArray())
            {
                UnityEngine.Object o = t.target as UnityEngine.Object;
                if ((!ReferenceEquals(o, null) && !o) || t.Tick(seconds))
                    active.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Move(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return Tween.Make(t, get, set, end, duration, Vector3.Lerp, (a, b) => a + b);
        }

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Move(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return Move(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tween DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Move(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            return Move(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
        }

        public static Tween DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Tween.Make(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z),
                endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);
        }
    }
}
