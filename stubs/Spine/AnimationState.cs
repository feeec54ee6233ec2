// Stand-in for Spine's AnimationState (SetAnimation hands back the track's new entry; nothing is played).
namespace Spine
{
    public class AnimationState
    {
        /// <summary>A new entry for the track's animation.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return new TrackEntry();
        }
    }
}
