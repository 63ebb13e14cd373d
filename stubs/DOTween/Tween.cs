// Stands in for DOTween's Tween and Tweener: a value animated over simulated time, with delay, loops, ease and callbacks.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete, onKill, onStart, onUpdate;
        internal readonly UnityEngine.Object target;
        internal float delay, duration, pos, seqStart;
        internal int loops = 1, doneLoops;
        internal bool speedBased, playing, started, complete, killed;
        internal Sequence parent;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            playing = DOTween.defaultAutoPlay == AutoPlay.All;
            DOTween.Add(this);
        }

        internal bool Gone => !ReferenceEquals(target, null) && (target == null || target is Component c && c.gameObject == null);

        /// <summary>Time the tween takes inside a sequence: delay plus all loops.</summary>
        internal float Span => delay + duration * loops;

        internal virtual void Startup() { }
        internal virtual float Length() => 0f;
        internal virtual void Rewind() { }
        internal abstract void Apply(float loopPos);

        /// <summary>Moves the tween to p seconds after its creation (delay included) and fires the callbacks due.</summary>
        internal void Goto(float p)
        {
            if (killed || complete)
            {
                return;
            }
            if (Gone)
            {
                // The target was destroyed: stop silently, as DOTween's safe mode does.
                killed = true;
                DOTween.Remove(this);
                return;
            }
            pos = p;
            if (p < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                if (speedBased)
                {
                    duration = duration > 0 ? Length() / duration : 0;
                }
                Call(onStart);
            }
            float t = p - delay;
            bool end = duration <= 0 || loops >= 0 && p >= Span;
            int n = end ? loops : (int)(t / duration);
            for (int m = end ? loops - 1 : n; doneLoops < m; doneLoops++)
            {
                Apply(duration);
                Rewind();
            }
            Apply(end ? duration : t - n * duration);
            Call(onUpdate);
            if (end && !killed)
            {
                complete = true;
                Call(onComplete);
                if (parent == null)
                {
                    DoKill(false);
                }
            }
        }

        internal void DoKill(bool completeFirst)
        {
            if (killed)
            {
                return;
            }
            if (completeFirst && !complete && loops >= 0)
            {
                Goto(float.MaxValue);
            }
            if (killed)
            {
                return;
            }
            killed = true;
            DOTween.Remove(this);
            (this as Sequence)?.KillChildren();
            Call(onKill);
        }

        internal static void Call(TweenCallback callback)
        {
            // DOTween's safe mode turns an exception in a callback into a warning.
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        readonly Action startup;
        readonly Action<float> apply;
        readonly Func<float> length;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply, Func<float> length = null)
            : base(target, duration)
        {
            this.startup = startup;
            this.apply = apply;
            this.length = length;
        }

        internal override void Startup() => startup();
        internal override float Length() => length == null ? 0f : length();

        internal override void Apply(float loopPos)
        {
            float k = duration > 0 ? Math.Min(loopPos / duration, 1f) : 1f;
            // A curve is read over 0 to 1 here, whereas DOTween stretches the time fraction over
            // the curve's own span up to its last key, so the two differ whenever that key is not
            // at 1.
            apply(curve != null ? curve.Evaluate(k) : Eased(k));
        }

        float Eased(float k)
        {
            switch (ease)
            {
                case Ease.Linear: return k;
                case Ease.InQuad: return k * k;
                case Ease.InOutQuad: return k < 0.5f ? 2 * k * k : -1 + (4 - 2 * k) * k;
                case Ease.InOutQuart: return k < 0.5f ? 8 * k * k * k * k : 1 - 8 * (k - 1) * (k - 1) * (k - 1) * (k - 1);
                default: return -k * (k - 2);
            }
        }
    }
}
