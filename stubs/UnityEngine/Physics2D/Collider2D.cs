// Stand-in for Unity's 2D physics: the circle and box colliders and the contact given to OnCollisionEnter2D/Exit2D.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        // Set each step: the object's body, the centre of one without, the world extent.
        internal Rigidbody2D body;
        internal Vector2 at;
        internal Vector2 ext;

        internal Vector2 Centre => body is null ? at : body.pos;

        // Circle: (radius, radius); box: half its size, both in world units.
        internal abstract Vector2 Extent();
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Extent()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return new Vector2(r, r);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Extent()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y)) * 0.5f;
        }
    }

    // What one object learns of the other when they touch or part.
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collider2D collider { get; }

        internal Collision2D(Collider2D other)
        {
            collider = other;
            gameObject = other.gameObject;
        }
    }
}
