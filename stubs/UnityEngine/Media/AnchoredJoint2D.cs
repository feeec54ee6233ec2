// Stand-in for UnityEngine's AnchoredJoint2D (a plain joint base; headless, nothing is simulated).
namespace UnityEngine
{
    public class AnchoredJoint2D : Joint2D
    {
    }
}
