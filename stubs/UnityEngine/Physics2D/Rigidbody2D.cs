// Stand-in for Unity's 2D physics: the body that moves its GameObject, stepped by StandInPlayer.StepPhysics.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1;

        // World units per second; degrees per second.
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }

        // Pending till the next step; the world position during a step.
        internal Vector2 force, pos;
        internal float torque;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            this.force += force;
        }

        public void AddTorque(float torque)
        {
            this.torque += torque;
        }
    }
}
