// Stand-in for UnityEngine's HingeJoint2D (a plain joint component; headless, nothing is simulated).
namespace UnityEngine
{
    public sealed class HingeJoint2D : AnchoredJoint2D
    {
    }
}
