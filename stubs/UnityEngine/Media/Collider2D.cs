// Stand-in for UnityEngine's Collider2D (a 2D shape in world space for overlap queries; no simulation).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField]
        private bool m_IsTrigger;

        [SerializeField]
        private Vector2 m_Offset;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        /// <summary>Whether the world point lies in the shape of this enabled collider on an active object.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            return isActiveAndEnabled && DistanceTo(point) <= 0f;
        }

        // Stand-in only: the shape's centre in world space (offset turned and scaled with the transform).
        internal Vector2 WorldCenter
        {
            get { return transform.TransformPoint(new Vector3(m_Offset.x, m_Offset.y, 0f)); }
        }

        // Stand-in only: how far the world point is outside the shape (0 or less when inside).
        internal abstract float DistanceTo(Vector2 point);
    }
}
