// Stand-in for UnityEngine's CircleCollider2D (a circle of radius around its position, scaled by the larger of x/y scale).
namespace UnityEngine
{
    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField]
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override float DistanceTo(Vector2 point)
        {
            Vector3 lossy = transform.lossyScale;
            float worldRadius = m_Radius * Mathf.Max(Mathf.Abs(lossy.x), Mathf.Abs(lossy.y));
            return (point - WorldCenter).magnitude - worldRadius;
        }
    }
}
