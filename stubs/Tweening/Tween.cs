// Stand-in for the tweening library's core: tweens and sequences that advance once per engine frame (eases are linear).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { InBack, OutBack, InOutBack, InCubic, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal Object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative;
        internal bool killed;
        internal bool complete;
        internal bool started;
        internal float elapsed;
        internal TweenCallback onComplete;

        // Sums of frame times fall a hair short of round durations.
        private const float Tolerance = 0.0001f;

        internal Tween()
        {
            DOTween.tweens.Add(this);
        }

        // Delay and every loop; a tween looping for ever never ends.
        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }

        internal bool TargetDestroyed { get { return (object)target != null && target == null; } }

        internal virtual bool Dead { get { return TargetDestroyed; } }

        // Reads the start values, once, when the tween starts playing (after its delay).
        internal abstract void Begin();

        // Sets the values for a position between 0 and the duration.
        internal abstract void Apply(float position);

        // Takes the tween to a time counted from its start, delay included.
        internal void Goto(float time)
        {
            if (time + Tolerance < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            float t = System.Math.Max(time - delay, 0f);
            if (duration <= 0f || (loops >= 0 && t + Tolerance >= duration * loops))
            {
                bool backwards = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
                Apply(backwards ? 0f : duration);
                if (!complete)
                {
                    complete = true;
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }
                return;
            }
            int loop = (int)(t / duration);
            float position = loop == 0 ? t : t - loop * duration;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - position : position);
        }
    }

    public sealed class Tweener : Tween
    {
        private System.Action begin;
        private System.Action<float> apply;

        // apply takes the part of the way done, 0 to 1.
        internal Tweener(Object target, float duration, System.Action begin, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override void Begin() { begin(); }

        internal override void Apply(float position) { apply(duration > 0f ? position / duration : 1f); }
    }

    public sealed class Sequence : Tween
    {
        internal List<Tween> tweens = new List<Tween>();
        internal List<float> starts = new List<float>();

        internal override bool Dead { get { return tweens.Count > 0 && tweens.TrueForAll(tween => tween.TargetDestroyed); } }

        internal override void Begin() { }

        // The tweens that have begun, in order, so that the latest one sets a value they share.
        internal override void Apply(float position)
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                if (starts[i] <= position && !tweens[i].TargetDestroyed)
                {
                    tweens[i].Goto(position - starts[i]);
                }
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Called by the engine's frame loop once per frame, after Update and coroutines.
        internal static void StepFrame(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed)
                {
                    continue;
                }
                if (tween.Dead)
                {
                    tween.Kill();
                    continue;
                }
                try
                {
                    tween.elapsed += deltaTime;
                    tween.Goto(tween.elapsed);
                }
                catch (System.Exception exception)
                {
                    Debug.LogError(exception);
                    tween.Kill();
                }
                if (tween.complete)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
