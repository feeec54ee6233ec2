// Stand-in for UnityEngine's Collider2D (a 2D shape in world space for overlap queries; no simulation).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        // Stand-in only: the shape's centre in world space.
        internal Vector2 WorldCenter
        {
            get { return transform.position; }
        }

        // Stand-in only: how far the world point is outside the shape (0 or less when inside).
        internal abstract float DistanceTo(Vector2 point);
    }
}
