// Stand-in for UnityEngine's SpriteMeshType enum.
namespace UnityEngine
{
    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }
}
