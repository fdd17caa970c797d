// Replacement for the DOTween library (DG.Tweening): tweens and sequences advanced by the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub knows only these eases; DOTween's enum also has Quint, Expo, Circ, Elastic and
    /// Back curves and more.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InBounce, OutBounce, InOutBounce }

    /// <summary>Keeps the running tweens and advances them once a frame.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            EngineLoop.Frame += Update;
            EngineLoop.Resetting += active.Clear;
        }

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween tween) { if (!active.Contains(tween)) active.Add(tween); }

        internal static void Remove(Tween tween) => active.Remove(tween);

        private static void Update()
        {
            foreach (Tween tween in active.ToArray())
            {
                try { if (!tween.Advance(Time.deltaTime)) active.Remove(tween); }
                catch (Exception ex) { active.Remove(tween); Debug.LogException(ex); }
            }
        }
    }

    public abstract class Tween
    {
        internal float duration, elapsed, start;
        internal int loops = 1, loopsDone;
        internal Ease ease;
        internal Action onComplete;
        internal bool playing = true, started, complete, nested;

        protected Tween(float duration, Ease ease)
        {
            this.duration = duration;
            this.ease = ease;
            DOTween.Add(this);
        }

        internal abstract bool TargetGone { get; }
        internal abstract void Startup();
        /// <summary>Sets the target at a point of one loop, 0 to 1 before easing.</summary>
        internal abstract void Evaluate(float position);
        internal abstract void RewindTarget();

        /// <summary>Moves the tween on; false once it is over (complete or its target destroyed).</summary>
        internal bool Advance(float deltaTime)
        {
            if (TargetGone) return false;
            if (!playing) return true;
            if (!started) { started = true; Startup(); }
            elapsed += deltaTime;
            // A finished loop always starts over from the start values, because this stub has only
            // DOTween's Restart loop type and neither Yoyo nor Incremental.
            while (duration > 0f && elapsed >= duration && (loops < 0 || loopsDone + 1 < loops))
            {
                Evaluate(1f);
                elapsed -= duration;
                loopsDone++;
            }
            if (elapsed < duration)
            {
                Evaluate(elapsed / duration);
                return true;
            }
            Evaluate(1f);
            playing = false;
            complete = true;
            onComplete?.Invoke();
            return false;
        }

        public void Play()
        {
            playing = true;
            if (!nested && !complete) DOTween.Add(this);
        }

        /// <summary>Stops the tween for good; with complete, it first sets the target at its end values.</summary>
        public void Kill(bool complete = false)
        {
            if (complete && !this.complete)
            {
                if (!started) { started = true; Startup(); }
                Evaluate(1f);
            }
            playing = false;
            this.complete = true;
            DOTween.Remove(this);
        }

        /// <summary>Puts the target back to its start values and pauses.</summary>
        public void Rewind()
        {
            if (started) RewindTarget();
            elapsed = 0f;
            loopsDone = 0;
            playing = complete = false;
        }
    }

    /// <summary>Drives one value of one target; the start value is taken when it first runs.</summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly Func<Action<float>> startup;
        private Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup) : base(duration, Ease.OutQuad)
        {
            this.target = target;
            this.startup = startup;
        }

        internal override bool TargetGone => target == null;
        internal override void Startup() => apply = startup();
        internal override void Evaluate(float position) => apply(Easing.Evaluate(ease, position));
        internal override void RewindTarget() => apply(0f);
    }

    /// <summary>Tweens and intervals played one after another on one timeline.</summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();

        internal Sequence() : base(0f, Ease.Linear) { }

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            tween.nested = true;
            tween.start = duration;
            // Only one loop of the appended tween counts toward the sequence and plays in it,
            // whereas DOTween counts every loop of a nested tween.
            duration += tween.duration;
            items.Add(tween);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override bool TargetGone => items.Exists(item => item.TargetGone);
        internal override void Startup() { }

        internal override void Evaluate(float position)
        {
            float time = Easing.Evaluate(ease, position) * duration;
            foreach (Tween item in items)
            {
                if (time < item.start) continue;
                if (!item.started) { item.started = true; item.Startup(); }
                item.Evaluate(item.duration > 0f ? Math.Min((time - item.start) / item.duration, 1f) : 1f);
            }
        }

        internal override void RewindTarget()
        {
            for (int i = items.Count - 1; i >= 0; i--)
                if (items[i].started) items[i].RewindTarget();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween { tween.ease = ease; return tween; }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween { tween.loops = loops; return tween; }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween { tween.onComplete = action; return tween; }
    }

    internal static class Easing
    {
        /// <summary>Eases are grouped in threes (In, Out, InOut) of one curve after Unset and Linear.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease == Ease.Linear) return t;
            int curve = ((int)ease - 2) / 3, mode = ((int)ease - 2) % 3;
            Func<float, float> ein = x => curve == 0 ? 1f - MathF.Cos(x * MathF.PI / 2f) : curve == 4 ? 1f - OutBounce(1f - x) : MathF.Pow(x, curve + 1);
            return mode == 0 ? ein(t) : mode == 1 ? 1f - ein(1f - t) : t < 0.5f ? ein(2f * t) / 2f : 1f - ein(2f - 2f * t) / 2f;
        }

        private static float OutBounce(float x)
        {
            const float n = 7.5625f, d = 2.75f;
            if (x < 1f / d) return n * x * x;
            if (x < 2f / d) return n * (x -= 1.5f / d) * x + 0.75f;
            if (x < 2.5f / d) return n * (x -= 2.25f / d) * x + 0.9375f;
            return n * (x -= 2.625f / d) * x + 0.984375f;
        }
    }
}
