// Stand-in for UnityEngine's SpringJoint2D (a plain joint component; headless, nothing is simulated).
namespace UnityEngine
{
    public sealed class SpringJoint2D : AnchoredJoint2D
    {
    }
}
