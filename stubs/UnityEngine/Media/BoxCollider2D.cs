// Stand-in for UnityEngine's BoxCollider2D (a box of size around its position, turned and scaled with its transform).
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override float DistanceTo(Vector2 point)
        {
            Transform t = transform;
            Vector3 lossy = t.lossyScale;
            Vector2 right = ((Vector2)t.right).normalized;
            Vector2 up = ((Vector2)t.up).normalized;
            Vector2 d = point - WorldCenter;
            float halfX = Mathf.Abs(m_Size.x * lossy.x) * 0.5f;
            float halfY = Mathf.Abs(m_Size.y * lossy.y) * 0.5f;
            // Along the box's own axes; outside distance to the nearest edge or corner.
            float dx = Mathf.Abs(Vector2.Dot(d, right)) - halfX;
            float dy = Mathf.Abs(Vector2.Dot(d, up)) - halfY;
            if (dx <= 0f && dy <= 0f)
                return Mathf.Max(dx, dy);
            return new Vector2(Mathf.Max(dx, 0f), Mathf.Max(dy, 0f)).magnitude;
        }
    }
}
