// Stands in for DOTween's DG.Tweening.DOTween (global settings, DOTween.To/Sequence, the tween loop) and its enums and delegates.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InOutQuart }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum AutoPlay { None, All }

    public static class DOTween
    {
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new Tweener(null, duration, () => from = getter(), k => setter((int)System.Math.Round(from + (endValue - from) * k)));
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween t)
        {
            // Re-subscribing keeps exactly one handler, also after the engine's event list has been reset.
            Engine.FrameUpdate -= Update;
            Engine.FrameUpdate += Update;
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        /// <summary>Kills every running tween on target; answers how many.</summary>
        internal static int Kill(Object target, bool complete)
        {
            Tween[] found = tweens.FindAll(t => ReferenceEquals(t.target, target) && !t.killed).ToArray();
            foreach (Tween t in found)
            {
                t.DoKill(complete);
            }
            return found.Length;
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.playing && !t.killed)
                {
                    try
                    {
                        t.Goto(t.pos + Time.deltaTime);
                    }
                    catch (System.Exception e)
                    {
                        // Safe mode: a tween whose update fails is dropped with a warning.
                        Debug.LogWarning("DOTween: a tween was killed because its update failed: " + e.Message);
                        t.killed = true;
                        Remove(t);
                    }
                }
            }
        }
    }
}
