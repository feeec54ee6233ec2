// Stand-in for Spine's TrackEntry (one animation set on a track).
namespace Spine
{
    public class TrackEntry
    {
    }
}
