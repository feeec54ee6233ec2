// Stand-in for UnityEngine's FilterMode enum.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }
}
