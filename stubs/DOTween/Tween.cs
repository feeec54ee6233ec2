// Stand-in for DOTween's Tween base: timing, delay, loops, ease and callbacks (headless, frame-stepped).
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween plays on its own time line: a delay, then duration × loops. It takes its start
    /// value only when the delay is over, so settings chained after creation still apply.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;                 // -1 = for ever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;      // DOTween's default ease
        internal bool isRelative;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal Sequence sequence;             // set when a sequence drives this tween
        internal bool active = true;            // false once killed or (on its own) completed
        internal bool started;
        internal bool completed;
        internal bool paused;                   // DOTween.PauseAll: the runner skips it
        float m_Elapsed;

        internal Tween()
        {
        }

        /// <summary>Delay plus every loop; infinite for endless loops.</summary>
        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        /// <summary>Captures the start value (and from it the end value).</summary>
        internal abstract void Startup();

        /// <summary>Shows the state at loopTime (0..duration) of loop number loopIndex.</summary>
        internal abstract void Render(float loopTime, int loopIndex);

        internal bool TargetDestroyed()
        {
            UnityEngine.Object obj = target as UnityEngine.Object;
            return !ReferenceEquals(obj, null) && obj == null;
        }

        /// <summary>Runs a tween that is not inside a sequence for one more frame.</summary>
        internal void Advance(float deltaTime)
        {
            m_Elapsed += deltaTime;
            Goto(m_Elapsed);
            if (completed)
            {
                active = false;
            }
        }

        /// <summary>Moves to the given time since creation (delay included), firing callbacks on the way.</summary>
        internal void Goto(float time)
        {
            if (!active)
            {
                return;
            }
            if (!started)
            {
                if (time < delay)
                {
                    return;
                }
                started = true;
                Startup();
                Call(onStart);
                if (!active)
                {
                    return;
                }
            }
            float run = Math.Max(0f, time - delay);
            if (duration <= 0f || (loops >= 0 && run >= duration * loops))
            {
                Render(duration, Math.Max(loops, 1) - 1);
                if (active && !completed)
                {
                    completed = true;
                    Call(onComplete);
                }
                return;
            }
            completed = false;
            int index = (int)(run / duration);
            Render(run - index * duration, index);
        }

        /// <summary>Kills the tween; with complete it first jumps to its end (OnComplete runs).</summary>
        internal virtual void Stop(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && loops >= 0)
            {
                Goto(FullDuration);
            }
            active = false;
        }

        internal bool IsBackward(int loopIndex)
        {
            return loopType == LoopType.Yoyo && (loopIndex & 1) == 1;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
