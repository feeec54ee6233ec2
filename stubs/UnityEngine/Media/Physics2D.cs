// Stand-in for UnityEngine's Physics2D (overlap queries over the enabled 2D colliders of active scene objects).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>The overlapping collider with the lowest z (nearest the camera); null when none.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return First(OverlapPointAll(point));
        }

        /// <summary>Every overlapping collider, lowest z first (the later in the hierarchy first at equal z).</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Overlapping(point, 0f);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Overlapping(point, radius);
        }

        private static Collider2D First(Collider2D[] hits)
        {
            return hits.Length > 0 ? hits[0] : null;
        }

        // The colliders whose shape comes within radius of point, sorted by z then reverse hierarchy order.
        private static Collider2D[] Overlapping(Vector2 point, float radius)
        {
            List<Collider2D> hits = new List<Collider2D>();
            List<int> order = new List<int>();
            int index = 0;
            foreach (GameObject go in Headless.SceneObjects())
            {
                index++;
                if (go == null || !go.activeInHierarchy)
                    continue;
                foreach (Collider2D collider in go.GetComponents<Collider2D>())
                {
                    if (collider.enabled && collider.DistanceTo(point) <= radius)
                    {
                        hits.Add(collider);
                        order.Add(index);
                    }
                }
            }
            int[] positions = new int[hits.Count];
            for (int i = 0; i < positions.Length; i++)
                positions[i] = i;
            System.Array.Sort(positions, (a, b) =>
            {
                int byZ = hits[a].transform.position.z.CompareTo(hits[b].transform.position.z);
                if (byZ != 0)
                    return byZ;
                int byHierarchy = order[b].CompareTo(order[a]);
                return byHierarchy != 0 ? byHierarchy : a.CompareTo(b);
            });
            Collider2D[] result = new Collider2D[positions.Length];
            for (int i = 0; i < positions.Length; i++)
                result[i] = hits[positions[i]];
            return result;
        }
    }
}
