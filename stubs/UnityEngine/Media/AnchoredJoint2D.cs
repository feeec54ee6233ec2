// Stand-in for UnityEngine's AnchoredJoint2D (anchors kept as set; headless, nothing is simulated).
namespace UnityEngine
{
    public class AnchoredJoint2D : Joint2D
    {
        [SerializeField]
        private Vector2 m_Anchor;

        [SerializeField]
        private Vector2 m_ConnectedAnchor;

        public Vector2 anchor
        {
            get { return m_Anchor; }
            set { m_Anchor = value; }
        }

        public Vector2 connectedAnchor
        {
            get { return m_ConnectedAnchor; }
            set { m_ConnectedAnchor = value; }
        }
    }
}
