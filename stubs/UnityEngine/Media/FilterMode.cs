// Stand-in for UnityEngine's FilterMode enum.
namespace UnityEngine
{
    public enum FilterMode
    {
        Bilinear = 1
    }
}
