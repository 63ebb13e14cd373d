// Stands in for DOTween's TweenSettingsExtensions and TweenExtensions (settings, callbacks and control of a tween).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// DOTween ignores SetDelay and SetLoops on a tween that has started or was added to a
        /// sequence; this stub changes them at any time.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) t.loops = loops;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tweener
        {
            if (t != null) t.curve = curve;
            return t;
        }

        /// <summary>The duration given to the tween becomes a speed in units per second.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            if (t != null) t.speedBased = true;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onKill = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = true;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t?.DoKill(complete);
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && !t.killed && t.complete;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && !t.killed && !t.complete && t.playing;
        }
    }
}
