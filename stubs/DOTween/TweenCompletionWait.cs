// Stand-in for DOTween's WaitForCompletion yield instruction.
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class TweenCompletionWait : CustomYieldInstruction
    {
        readonly Tween m_Tween;

        internal TweenCompletionWait(Tween tween)
        {
            m_Tween = tween;
        }

        public override bool keepWaiting
        {
            get { return m_Tween != null && m_Tween.active && !m_Tween.completed; }
        }
    }
}
