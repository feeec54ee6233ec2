// Stand-in for UnityEngine's Rigidbody2D (a plain body component; headless, nothing is simulated).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
    }
}
