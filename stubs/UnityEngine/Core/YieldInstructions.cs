// Stand-in for UnityEngine's yield instructions (what a coroutine may yield).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
        /// <summary>Stand-in hook: a coroutine that yielded this waits, checked each frame, while it is true.</summary>
        internal virtual bool KeepWaiting { get { return false; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_WaitUntil = -1;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        /// <summary>
        /// Waits on Time.unscaledTimeAsDouble, where Unity reads Time.realtimeSinceStartup, with
        /// 1e-6 s of slack. Reset is not overridden, so unlike Unity it keeps a deadline that has
        /// already started.
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0) m_WaitUntil = Time.unscaledTimeAsDouble + waitTime;
                bool wait = Time.unscaledTimeAsDouble < m_WaitUntil - 1e-6;
                if (!wait) m_WaitUntil = -1;
                return wait;
            }
        }
    }

    /// <summary>Done once isDone; yielding one waits for that.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame = int.MaxValue;

        public bool isDone { get { return Time.frameCount >= m_DoneFrame; } }

        internal override bool KeepWaiting { get { return !isDone; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }
}
