// Stand-in for UnityEngine's TextureWrapMode enum.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }
}
