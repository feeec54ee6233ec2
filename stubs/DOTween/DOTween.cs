// Stand-in for DOTween's static DOTween class (To, Sequence, Kill, PauseAll, PlayAll).
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Create(null, duration, getter, setter,
                (start, relative) => relative ? start + endValue : endValue,
                (from, to, p) => from + (to - from) * p);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Tweener.Create(null, duration, getter, setter,
                (start, relative) => relative ? start + endValue : endValue,
                (from, to, p) => (int)Math.Round(from + (to - from) * p));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Tweener.Create(null, duration, getter, setter,
                (start, relative) => relative
                    ? new Color(start.r + endValue.r, start.g + endValue.g, start.b + endValue.b, start.a + endValue.a)
                    : endValue,
                (from, to, p) => new Color(from.r + (to.r - from.r) * p, from.g + (to.g - from.g) * p,
                    from.b + (to.b - from.b) * p, from.a + (to.a - from.a) * p));
        }

        /// <summary>A new, empty sequence; it plays at once (Append its parts right away).</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Pauses every running tween (Director's pause); returns how many.</summary>
        public static int PauseAll()
        {
            return SetPaused(true);
        }

        /// <summary>Plays again every paused tween; returns how many.</summary>
        public static int PlayAll()
        {
            return SetPaused(false);
        }

        static int SetPaused(bool paused)
        {
            int count = 0;
            foreach (Tween tween in TweenRunner.Running())
            {
                if (tween.active && tween.paused != paused)
                {
                    tween.paused = paused;
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Kills every running tween whose target is this object (shortcut tweens have the
        /// component they were called on as target), delayed ones included. Returns how many.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
            {
                return 0;
            }
            int count = 0;
            foreach (Tween tween in TweenRunner.Running())
            {
                if (tween.active && ReferenceEquals(tween.target, targetOrId))
                {
                    tween.Stop(complete);
                    count++;
                }
            }
            return count;
        }
    }
}
