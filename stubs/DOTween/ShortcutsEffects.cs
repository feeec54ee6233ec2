// Stand-in for DOTween's Transform effect shortcuts (jump, punch, shake).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>
        /// Moves to endValue (start + endValue with SetRelative on the returned sequence) in numJumps
        /// hops, each a parabola jumpPower high, at an even pace.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps,
            float duration, bool snapping = false)
        {
            Sequence jump = new Sequence();
            jump.target = target;
            int hops = Math.Max(1, numJumps);
            Tweener path = Tweener.Create(target, duration, () => target.position, v => target.position = v,
                (start, relative) => relative || jump.isRelative ? start + endValue : endValue,
                (a, b, p) =>
                {
                    Vector3 v = a + (b - a) * p;
                    float h = p >= 1f ? 0f : p * hops - (float)Math.Floor(p * hops);
                    v.y += jumpPower * 4f * h * (1f - h);
                    return snapping ? Snap(v) : v;
                });
            path.ease = Ease.Linear;
            jump.Append(path);
            return jump;
        }

        /// <summary>The scale swings toward start + punch and back, dying out; it ends at the start scale.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1f)
        {
            return Tweener.Create(target, duration, () => target.localScale, v => target.localScale = v,
                (start, relative) => start,
                (a, b, p) => a + punch * Swing(p, Oscillations(vibrato, duration), elasticity));
        }

        /// <summary>The local position swings toward start + punch and back, dying out; it ends at the start.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1f, bool snapping = false)
        {
            return Tweener.Create(target, duration, () => target.localPosition, v => target.localPosition = v,
                (start, relative) => start,
                (a, b, p) =>
                {
                    Vector3 v = a + punch * Swing(p, Oscillations(vibrato, duration), elasticity);
                    return snapping ? Snap(v) : v;
                });
        }

        /// <summary>
        /// The local position visits random offsets within strength (each turning back from the last
        /// by up to randomness degrees, shrinking with fadeOut) and ends at the start.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int count = Oscillations(vibrato, duration);
            Vector3[] offsets = new Vector3[count];
            return Tweener.Create(target, duration, () => target.localPosition, v => target.localPosition = v,
                (start, relative) =>
                {
                    float angle = UnityEngine.Random.Range(0f, 360f);
                    for (int i = 0; i < count; i++)
                    {
                        if (i > 0)
                        {
                            angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                        }
                        float size = fadeOut ? 1f - (float)i / count : 1f;
                        double rad = angle * Math.PI / 180.0;
                        offsets[i] = new Vector3((float)Math.Cos(rad) * strength.x, (float)Math.Sin(rad) * strength.y,
                            UnityEngine.Random.Range(-1f, 1f) * strength.z) * size;
                    }
                    return start;
                },
                (a, b, p) =>
                {
                    // count + 1 legs: start -> offset 0 -> ... -> offset count-1 -> start.
                    float leg = Math.Min(1f, Math.Max(0f, p)) * (count + 1);
                    int index = Math.Min((int)leg, count);
                    Vector3 from = index == 0 ? Vector3.zero : offsets[index - 1];
                    Vector3 to = index < count ? offsets[index] : Vector3.zero;
                    Vector3 v = a + from + (to - from) * (leg - index);
                    return snapping ? Snap(v) : v;
                });
        }

        /// <summary>Swings over the tween: vibrato is swings per second, at least one.</summary>
        static int Oscillations(int vibrato, float duration)
        {
            return Math.Max(1, (int)Math.Round(vibrato * duration));
        }

        /// <summary>A sine of the given number of periods under a linear decay; the back swings are scaled by elasticity.</summary>
        static float Swing(float p, int periods, float elasticity)
        {
            if (p >= 1f || p <= 0f)
            {
                return 0f;
            }
            float s = (float)Math.Sin(2.0 * Math.PI * periods * p) * (1f - p);
            return s < 0f ? s * Math.Min(1f, Math.Max(0f, elasticity)) : s;
        }
    }
}
