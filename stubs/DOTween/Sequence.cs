// Stand-in for DOTween's Sequence: appended tweens and intervals played one after another.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// A tween appended here leaves the updater and is driven by the sequence, at its offset in
    /// the sequence's time line. Killing the sequence stops its parts.
    /// </summary>
    public sealed class Sequence : Tween
    {
        struct Item
        {
            public Tween tween;
            public float offset;
        }

        readonly List<Item> m_Items = new List<Item>();
        int m_LastLoop = -1;

        internal Sequence()
        {
            ease = Ease.Linear;     // a sequence's own time runs straight
            TweenRunner.Add(this);
        }

        public Sequence Append(Tween t)
        {
            if (t == null || started || t.sequence != null)
            {
                return this;
            }
            TweenRunner.Remove(t);
            t.sequence = this;
            if (t.loops < 0)
            {
                t.loops = 1;        // an endless part cannot sit in a sequence
            }
            m_Items.Add(new Item { tween = t, offset = duration });
            duration += t.FullDuration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            if (!started)
            {
                duration += Math.Max(0f, interval);
            }
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Render(float loopTime, int loopIndex)
        {
            if (m_LastLoop >= 0 && loopIndex != m_LastLoop)
            {
                // Finish the loop that was playing, then rewind (Restart) or turn (Yoyo).
                bool wasBackward = IsBackward(m_LastLoop);
                Drive(wasBackward ? 0f : duration, wasBackward);
                if (loopType == LoopType.Restart)
                {
                    Rewind();
                }
            }
            m_LastLoop = loopIndex;
            bool backward = IsBackward(loopIndex);
            Drive(backward ? duration - loopTime : loopTime, backward);
        }

        void Drive(float time, bool backward)
        {
            int count = m_Items.Count;
            for (int k = 0; k < count && active; k++)
            {
                Item item = m_Items[backward ? count - 1 - k : k];
                // Parts not reached yet are left alone going forward (a restart has rewound them);
                // going backward, a part already played is taken back to its start.
                if (time < item.offset && (!backward || !item.tween.started))
                {
                    continue;
                }
                if (item.tween.TargetDestroyed())
                {
                    Stop(false);    // a part lost its target: the whole sequence stops silently
                    return;
                }
                item.tween.Goto(Math.Max(0f, time - item.offset));
            }
        }

        void Rewind()
        {
            for (int k = m_Items.Count - 1; k >= 0 && active; k--)
            {
                if (m_Items[k].tween.started)
                {
                    m_Items[k].tween.Goto(0f);
                }
            }
        }

        internal override void Stop(bool complete)
        {
            if (!active)
            {
                return;
            }
            base.Stop(complete);
            foreach (Item item in m_Items)
            {
                item.tween.active = false;
            }
        }
    }
}
