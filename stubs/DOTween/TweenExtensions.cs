// Stand-in for DOTween's tween control extensions (Kill, WaitForCompletion).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>
        /// Stops the tween; a null receiver is ignored. With complete the end value is written and
        /// OnComplete runs first (endless loops just stop).
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.Stop(complete);
            }
        }

        /// <summary>For a coroutine's yield: waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenCompletionWait(t);
        }
    }
}
