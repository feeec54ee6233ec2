// Stand-in for UnityEngine's DistanceJoint2D (its settings only; headless, nothing is simulated).
namespace UnityEngine
{
    public sealed class DistanceJoint2D : AnchoredJoint2D
    {
        [SerializeField]
        private float m_Distance = 1f;

        public float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }
    }
}
