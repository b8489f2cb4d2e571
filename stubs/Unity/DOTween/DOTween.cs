// Stand-in for the DOTween plug-in (Demigiant), not available here: tweens run on game time, eases are linear.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack, OutBounce, OutElastic }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum LogBehaviour { ErrorsOnly }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool started, killed;
        internal Action start;
        internal Action<float> apply;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        /// <summary>
        /// This does nothing here. DOTween's Init applies the recycling, safe-mode and log settings
        /// and returns an object for further setup.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            TweenRunner.Add(null, () => getter(), v => setter(v), (a, f) => (int)Math.Round(a + (endValue - a) * (double)f), duration);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween => t;

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add<V>(UnityEngine.Object target, Func<V> get, Action<V> set, Func<V, float, V> at, float duration)
        {
            V a = default;
            var t = new Tweener { target = target, duration = duration, start = () => a = get(), apply = f => set(at(a, f)) };
            tweens.Add(t);
            return t;
        }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.target is not null && t.target == null)
                {
                    Remove(t);
                    continue;
                }
                t.elapsed += dt;
                if (t.elapsed < t.delay) continue;
                float p = t.duration > 0 ? (t.elapsed - t.delay) / t.duration : 1;
                int loop = (int)Math.Floor(p);
                try
                {
                    if (t.duration <= 0 || t.loops >= 0 && loop >= Math.Max(t.loops, 1)) Finish(t);
                    else Apply(t, loop, p - loop);
                }
                catch (Exception e)
                {
                    Remove(t);
                    UnityEngine.Host.Report(e);
                }
            }
        }

        static void Apply(Tween t, int loop, float frac)
        {
            if (!t.started)
            {
                t.started = true;
                t.start();
            }
            t.apply(t.loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - frac : frac);
        }

        static void Finish(Tween t)
        {
            Apply(t, Math.Max(t.loops, 1) - 1, 1);
            Remove(t);
            t.onComplete?.Invoke();
        }

        static void Remove(Tween t)
        {
            t.killed = true;
            tweens.Remove(t);
        }

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            var list = tweens.FindAll(t => ReferenceEquals(t.target, target));
            foreach (var t in list)
            {
                if (complete && t.loops >= 0) Finish(t);
                else Remove(t);
            }
            return list.Count;
        }

        internal static void Clear() => tweens.Clear();
    }
}
