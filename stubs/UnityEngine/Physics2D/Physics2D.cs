// Stand-in for Unity's 2D physics: ray queries against the colliders of active objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
    }

    public static class Physics2D
    {
        // Every enabled collider, triggers included, that the endless ray crosses or starts inside.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                // The ray is inside from enter to leave; o is relative to the centre.
                Vector2 o = origin - (Vector2)c.transform.position, e = c.Extent();
                float enter = 0, leave = float.MaxValue;
                if (c is BoxCollider2D)
                {
                    Slab(o.x, d.x, e.x, ref enter, ref leave);
                    Slab(o.y, d.y, e.y, ref enter, ref leave);
                }
                else
                {
                    float near = Mathf.Max(0, -Vector2.Dot(o, d)), h2 = e.x * e.x - (o + d * near).sqrMagnitude;
                    enter = Mathf.Max(0, near - Mathf.Sqrt(Mathf.Max(0, h2)));
                    leave = h2 < 0 ? -1 : enter;
                }
                if (c.enabled && enter <= leave)
                {
                    hits.Add(new RaycastHit2D());
                }
            }
            return hits.ToArray();
        }

        static void Slab(float o, float d, float half, ref float enter, ref float leave)
        {
            if (d == 0)
            {
                leave = Mathf.Abs(o) <= half ? leave : -1;
                return;
            }
            enter = Mathf.Max(enter, Mathf.Min((-half - o) / d, (half - o) / d));
            leave = Mathf.Min(leave, Mathf.Max((-half - o) / d, (half - o) / d));
        }
    }
}
