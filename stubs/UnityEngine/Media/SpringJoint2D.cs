// Stand-in for UnityEngine's SpringJoint2D (its settings only; headless, nothing is simulated).
namespace UnityEngine
{
    public sealed class SpringJoint2D : AnchoredJoint2D
    {
        [SerializeField]
        private float m_Distance = 1f;

        [SerializeField]
        private float m_Frequency = 1f;

        [SerializeField]
        private float m_DampingRatio;

        public float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }

        public float frequency
        {
            get { return m_Frequency; }
            set { m_Frequency = value; }
        }

        public float dampingRatio
        {
            get { return m_DampingRatio; }
            set { m_DampingRatio = value; }
        }
    }
}
