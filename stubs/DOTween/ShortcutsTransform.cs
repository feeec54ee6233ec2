// Stand-in for DOTween's Transform shortcuts (move, scale, rotate).
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Shortcut tweens have the Transform they were called on as target (for DOKill).</summary>
    public static partial class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () => target.position, v => target.position = v,
                (start, relative) => relative ? start + endValue : endValue, (a, b, p) => Lerp(a, b, p, snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, () => target.position, v => target.position = v, 0, endValue, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, () => target.position, v => target.position = v, 1, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Create(target, duration, () => target.localPosition, v => target.localPosition = v,
                (start, relative) => relative ? start + endValue : endValue, (a, b, p) => Lerp(a, b, p, snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, () => target.localPosition, v => target.localPosition = v, 0, endValue, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return AxisTween(target, duration, () => target.localPosition, v => target.localPosition = v, 2, endValue, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Create(target, duration, () => target.localScale, v => target.localScale = v,
                (start, relative) => relative ? start + endValue : endValue, (a, b, p) => Lerp(a, b, p, false));
        }

        /// <summary>Uniform scale: every axis goes to endValue.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweener.Create(target, duration, () => target.eulerAngles, v => target.eulerAngles = v,
                (start, relative) => RotationEnd(start, endValue, relative, mode), (a, b, p) => Lerp(a, b, p, false));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweener.Create(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v,
                (start, relative) => RotationEnd(start, endValue, relative, mode), (a, b, p) => Lerp(a, b, p, false));
        }

        /// <summary>Tweens one axis (0 x, 1 y, 2 z) of a vector, reading the others live so other tweens can move them.</summary>
        static Tweener AxisTween(Transform target, float duration, Core.DOGetter<Vector3> getVector,
            Core.DOSetter<Vector3> setVector, int axis, float endValue, bool snapping)
        {
            return Tweener.Create(target, duration, () => GetAxis(getVector(), axis),
                value => setVector(SetAxis(getVector(), axis, value)),
                (start, relative) => relative ? start + endValue : endValue,
                (a, b, p) => snapping ? (float)Math.Round(a + (b - a) * p) : a + (b - a) * p);
        }

        static float GetAxis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
        }

        static Vector3 SetAxis(Vector3 v, int axis, float value)
        {
            if (axis == 0)
            {
                v.x = value;
            }
            else if (axis == 1)
            {
                v.y = value;
            }
            else
            {
                v.z = value;
            }
            return v;
        }

        /// <summary>Relative and FastBeyond360 turn by the full amount; Fast takes the shortest way on each axis.</summary>
        static Vector3 RotationEnd(Vector3 start, Vector3 endValue, bool relative, RotateMode mode)
        {
            if (relative)
            {
                return start + endValue;
            }
            if (mode == RotateMode.FastBeyond360)
            {
                return endValue;
            }
            // Every mode other than FastBeyond360 ends here and is treated as Fast, whereas
            // DOTween's WorldAxisAdd and LocalAxisAdd add the rotation around the given axes.
            return new Vector3(start.x + ShortestTurn(start.x, endValue.x), start.y + ShortestTurn(start.y, endValue.y),
                start.z + ShortestTurn(start.z, endValue.z));
        }

        static float ShortestTurn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float p, bool snapping)
        {
            Vector3 v = a + (b - a) * p;
            return snapping ? Snap(v) : v;
        }

        static Vector3 Snap(Vector3 v)
        {
            return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        }
    }
}
