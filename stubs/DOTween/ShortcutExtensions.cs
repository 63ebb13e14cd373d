// Stands in for DOTween's ShortcutExtensions: the DO* tweens on Transform, CanvasGroup, UI graphics and SpriteRenderer, and DOKill.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener F(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = get(), k => set(from + (end - from) * k));
        }

        static Tweener V(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = get(), k => set(from + (end - from) * k));
        }

        static Color Alpha(Color c, float a)
        {
            c.a = a;
            return c;
        }

        /// <summary>
        /// snapping is ignored by every move in this stub; DOTween with snapping on rounds each
        /// value to a whole number.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return V(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return V(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);
        }

        /// <summary>Moves by the given amount, adding to whatever else moves the transform meanwhile.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 done = Vector3.zero;
            return new Tweener(t, duration, () => { }, k =>
            {
                Vector3 to = byValue * k;
                t.localPosition += to - done;
                done = to;
            });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return V(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return F(t, () => t.localScale.x, x => { Vector3 s = t.localScale; s.x = x; t.localScale = s; }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return F(t, () => t.localScale.y, y => { Vector3 s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, to = endValue;
            return new Tweener(t, duration, () =>
            {
                from = t.eulerAngles;
                if (mode == RotateMode.Fast)
                {
                    // The shortest way round on each axis.
                    to = from + new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
                }
            }, k => t.eulerAngles = from + (to - from) * k);
        }

        static float Shortest(float d)
        {
            d %= 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        /// <summary>Shakes the local position along punch with a fading swing; ends where it started.</summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            // elasticity is ignored here and in DOPunchRotation, so the swing always fades the
            // same way; in DOTween it sets how far the shake goes back past the start.
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.localPosition, k => t.localPosition = from + punch * Swing(k, vibrato));
        }

        /// <summary>Shakes the local rotation along punch with a fading swing; ends where it started.</summary>
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.localEulerAngles, k => t.localEulerAngles = from + punch * Swing(k, vibrato));
        }

        static float Swing(float k, int vibrato)
        {
            return (float)Math.Sin(k * Math.PI * Math.Max(vibrato, 1)) * (1 - k);
        }

        /// <summary>Moves the world position from where it is through the waypoints, at even speed along straight segments.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored, so the path is always
            // straight segments, while DOTween with CatmullRom follows a curve through the
            // waypoints.
            Vector3[] pts = null;
            return new Tweener(t, duration, () =>
            {
                pts = new Vector3[path.Length + 1];
                pts[0] = t.position;
                path.CopyTo(pts, 1);
            }, k => t.position = PathPoint(pts, k * PathLength(pts)), () => PathLength(pts));
        }

        static float PathLength(Vector3[] pts)
        {
            float sum = 0;
            for (int i = 1; i < pts.Length; i++)
            {
                sum += (pts[i] - pts[i - 1]).magnitude;
            }
            return sum;
        }

        static Vector3 PathPoint(Vector3[] pts, float d)
        {
            for (int i = 1; i < pts.Length; i++)
            {
                float seg = (pts[i] - pts[i - 1]).magnitude;
                if (d <= seg || i == pts.Length - 1)
                {
                    return seg > 0 ? pts[i - 1] + (pts[i] - pts[i - 1]) * Math.Min(d / seg, 1f) : pts[i];
                }
                d -= seg;
            }
            return pts[0];
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return F(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return F(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return F(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = default;
            return new Tweener(target, duration, () => from = target.color, k => target.color = new Color(
                from.r + (endValue.r - from.r) * k, from.g + (endValue.g - from.g) * k,
                from.b + (endValue.b - from.b) * k, from.a + (endValue.a - from.a) * k));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return F(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);
        }
    }
}
