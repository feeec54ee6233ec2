// Stand-in for Spine's SkeletonAnimation component (animation state and time scale; no skeleton drawn).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>Playback speed; 0 holds the pose.</summary>
        public float timeScale = 1f;

        Spine.AnimationState m_State;

        public Spine.AnimationState state
        {
            get
            {
                if (m_State == null)
                {
                    m_State = new Spine.AnimationState();
                }
                return m_State;
            }
        }
    }
}
