// Stand-in for Unity's 2D physics: the fixed step that moves bodies, resolves contacts and sends their messages.
using System.Collections.Generic;
using Pairs = System.Collections.Generic.Dictionary<(UnityEngine.GameObject, UnityEngine.GameObject, bool), UnityEngine.Collider2D>;

namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        // A solid contact lasts while the gap is under this (world units): resting neighbours do not flicker.
        const float Skin = 0.005f;

        // Last and this step's contacts (both orders; true: a trigger overlap), to the second one's collider.
        static Pairs contacts = new(), contactsNow = new();
        static readonly Dictionary<GameObject, Rigidbody2D> bodies = new();
        static readonly List<Collider2D> colliders = new();

        static partial void StepPhysics(float fixedDeltaTime)
        {
            float dt = fixedDeltaTime;
            bodies.Clear();
            foreach (Rigidbody2D b in Object.FindObjectsOfType<Rigidbody2D>())
            {
                bodies[b.gameObject] = b;
                b.velocity = (b.velocity + b.force * (dt / b.mass)) / (1 + b.drag * dt);
                b.angularVelocity = (b.angularVelocity + b.torque * dt / b.mass) / (1 + b.angularDrag * dt);
                b.force = Vector2.zero;
                b.torque = 0;
                b.pos = (Vector2)b.transform.position + b.velocity * dt;
                if (b.angularVelocity != 0)
                {
                    b.transform.rotation = Quaternion.Euler(0, 0, b.transform.eulerAngles.z + b.angularVelocity * dt);
                }
            }

            colliders.Clear();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.enabled)
                {
                    c.at = bodies.TryGetValue(c.gameObject, out c.body) ? Vector2.zero : c.transform.position;
                    c.ext = c.Extent();
                    colliders.Add(c);
                }
            }

            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    GameObject ga = a.gameObject, gb = b.gameObject;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (ReferenceEquals(ga, gb) || (a.body is null && b.body is null) || !Touch(a, b, out Vector2 n, out float depth)
                        || (depth <= 0 && (trigger || !contacts.ContainsKey((ga, gb, false)))))
                    {
                        continue;
                    }
                    if (!trigger)
                    {
                        Resolve(a, b, n, depth);
                    }
                    contactsNow[(ga, gb, trigger)] = b;
                    contactsNow[(gb, ga, trigger)] = a;
                }
            }

            foreach (Rigidbody2D b in bodies.Values)
            {
                Vector3 p = b.transform.position;
                if ((Vector2)p != b.pos)
                {
                    b.transform.position = new Vector3(b.pos.x, b.pos.y, p.z);
                }
            }

            Send(contactsNow, contacts, true, "OnTriggerEnter2D");
            Send(contactsNow, contacts, false, "OnCollisionEnter2D");
            Send(contacts, contactsNow, false, "OnCollisionExit2D");
            (contacts, contactsNow) = (contactsNow, contacts);
            contactsNow.Clear();
            // Contacts of objects that went inactive are dropped without a message.
            foreach (var key in contacts.Keys)
            {
                if (!Live(key.Item1) || !Live(key.Item2))
                {
                    contacts.Remove(key);
                }
            }
        }

        static partial void ResetPhysics()
        {
            contacts.Clear();
        }

        // Whether circle a and b (circle or box) are within the skin of each other; n points from a
        // to b, depth is the overlap (negative for a gap). Two boxes never touch.
        static bool Touch(Collider2D a, Collider2D b, out Vector2 n, out float depth)
        {
            n = Vector2.zero;
            depth = 0;
            Vector2 d = b.Centre - a.Centre, h = b.ext;
            if (Mathf.Abs(d.x) > a.ext.x + h.x + Skin || Mathf.Abs(d.y) > a.ext.y + h.y + Skin)
            {
                return false;
            }
            if (a is BoxCollider2D)
            {
                bool t = !(b is BoxCollider2D) && Touch(b, a, out n, out depth);
                n = n * -1;
                return t;
            }
            if (b is BoxCollider2D)
            {
                // To the box's nearest point.
                d += new Vector2(Mathf.Clamp(-d.x, -h.x, h.x), Mathf.Clamp(-d.y, -h.y, h.y));
                if (d.sqrMagnitude == 0)
                {
                    // The centre is inside the box: out through the nearest side.
                    d = b.Centre - a.Centre;
                    float px = h.x - Mathf.Abs(d.x), py = h.y - Mathf.Abs(d.y);
                    n = px < py ? new Vector2(d.x < 0 ? -1 : 1, 0) : new Vector2(0, d.y < 0 ? -1 : 1);
                    depth = Mathf.Min(px, py) + a.ext.x;
                    return true;
                }
                h = Vector2.zero;
            }
            float gap = d.magnitude;
            n = gap > 0 ? d / gap : new Vector2(1, 0);
            depth = a.ext.x + h.x - gap;
            return depth > -Skin;
        }

        // Elastic bounce by mass, then push apart; boxes and colliders without a body stay put.
        static void Resolve(Collider2D a, Collider2D b, Vector2 n, float depth)
        {
            float ia = Inverse(a), ib = Inverse(b), sum = ia + ib;
            if (sum == 0 || depth <= 0)
            {
                return;
            }
            Vector2 va = ia > 0 ? a.body.velocity : Vector2.zero, vb = ib > 0 ? b.body.velocity : Vector2.zero;
            // Twice the closing speed, shared by inverse mass (nothing when they already part).
            float bounce = Mathf.Min(0, Vector2.Dot(vb - va, n)) * 2 / sum;
            if (ia > 0)
            {
                a.body.velocity = va + n * (bounce * ia);
                a.body.pos -= n * (depth * ia / sum);
            }
            if (ib > 0)
            {
                b.body.velocity = vb - n * (bounce * ib);
                b.body.pos += n * (depth * ib / sum);
            }
        }

        static float Inverse(Collider2D c)
        {
            return c.body is null || c is BoxCollider2D ? 0 : 1 / c.body.mass;
        }

        // To the first object of each contact in `from` but not in `not`, while both are active.
        static void Send(Pairs from, Pairs not, bool trigger, string method)
        {
            foreach (var kv in from)
            {
                if (kv.Key.Item3 == trigger && !not.ContainsKey(kv.Key) && Live(kv.Key.Item1) && kv.Value != null && Live(kv.Value.gameObject))
                {
                    kv.Key.Item1.SendMessage(method, trigger ? kv.Value : new Collision2D(kv.Value));
                }
            }
        }

        static bool Live(GameObject g)
        {
            return g != null && g.activeInHierarchy;
        }
    }
}
