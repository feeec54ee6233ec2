// Stand-in for UnityEngine's Rigidbody2D (its settings only; headless, nothing is simulated).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        [SerializeField]
        private bool m_IsKinematic;

        [SerializeField]
        private float m_GravityScale = 1f;

        [SerializeField]
        private Vector2 m_Velocity;

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public float gravityScale
        {
            get { return m_GravityScale; }
            set { m_GravityScale = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }
    }
}
