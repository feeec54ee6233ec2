// Stand-in for UnityEngine's Joint2D (the connected body only; headless, nothing is simulated).
namespace UnityEngine
{
    public class Joint2D : Behaviour
    {
        [SerializeField]
        private Rigidbody2D m_ConnectedBody;

        public Rigidbody2D connectedBody
        {
            get { return m_ConnectedBody; }
            set { m_ConnectedBody = value; }
        }
    }
}
