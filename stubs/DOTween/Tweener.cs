// Stand-in for DOTween's Tweener: one value tweened from its start to its end through a getter and a setter.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public sealed class Tweener : Tween
    {
        readonly Action m_Startup;
        readonly Action<float> m_Evaluate;

        Tweener(object target, float duration, Action startup, Action<float> evaluate)
        {
            this.target = target;
            this.duration = duration;
            m_Startup = startup;
            m_Evaluate = evaluate;
        }

        /// <summary>
        /// Makes and schedules a tween. At start it reads the getter and asks endFrom(start,
        /// isRelative) for the end value; each frame it sets shape(start, end, easedProgress).
        /// </summary>
        internal static Tweener Create<T>(object target, float duration, DOGetter<T> getter, DOSetter<T> setter,
            Func<T, bool, T> endFrom, Func<T, T, float, T> shape)
        {
            T start = default(T);
            T end = default(T);
            Tweener tween = null;
            tween = new Tweener(target, duration,
                () =>
                {
                    start = getter();
                    end = endFrom(start, tween.isRelative);
                },
                p => setter(shape(start, end, p)));
            TweenRunner.Add(tween);
            return tween;
        }

        internal override void Startup()
        {
            m_Startup();
        }

        internal override void Render(float loopTime, int loopIndex)
        {
            float p = duration > 0f ? Math.Min(1f, Math.Max(0f, loopTime / duration)) : 1f;
            if (IsBackward(loopIndex))
            {
                p = 1f - p;
            }
            m_Evaluate(EaseCurves.Evaluate(ease, p));
        }
    }
}
