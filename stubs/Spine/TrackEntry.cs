// Stand-in for Spine's TrackEntry (one animation set on a track).
namespace Spine
{
    public class TrackEntry
    {
        public TrackEntry(int trackIndex, string animationName, bool loop)
        {
            TrackIndex = trackIndex;
            AnimationName = animationName;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }

        public string AnimationName { get; private set; }

        public bool Loop { get; private set; }
    }
}
