// Stand-in for DOTween's easing equations (the standard curves, written from their formulas).
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        /// <summary>
        /// The Back curves always overshoot by this fixed amount in this stub, whereas DOTween uses
        /// it only as the default and lets SetEase pass another overshoot.
        /// </summary>
        const float BackC1 = 1.70158f;
        const float BackC3 = BackC1 + 1f;

        /// <summary>Maps a linear progress 0..1 to the eased progress (Back curves overshoot).</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - Pow(-2f * t + 2f, 2) / 2f;
                case Ease.OutQuart:
                    return 1f - Pow(1f - t, 4);
                case Ease.InOutQuart:
                    return t < 0.5f ? 8f * Pow(t, 4) : 1f - Pow(-2f * t + 2f, 4) / 2f;
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.InBack:
                    return BackC3 * t * t * t - BackC1 * t * t;
                case Ease.OutBack:
                    return 1f + BackC3 * Pow(t - 1f, 3) + BackC1 * Pow(t - 1f, 2);
                default:
                    return t;
            }
        }

        static float Pow(float x, int n)
        {
            float r = 1f;
            for (int i = 0; i < n; i++)
            {
                r *= x;
            }
            return r;
        }
    }
}
