// Stand-in for UnityEngine.Physics2D: point queries over the enabled colliders of active objects.
namespace UnityEngine
{
    public static class Physics2D
    {
        // As in Unity, when several colliders hold the point the one with the lowest z is returned.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D found = null;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled)
                {
                    continue;
                }
                Bounds b = c.bounds;
                Vector3 min = b.min;
                Vector3 max = b.max;
                if (point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y)
                {
                    if (found == null || c.transform.position.z < found.transform.position.z)
                    {
                        found = c;
                    }
                }
            }
            return found;
        }
    }
}
