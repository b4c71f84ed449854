// Stand-in for UnityEngine's physics: Rigidbody integrated by Engine each fixed step, colliders and Collision (contacts come from the host).
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float drag { get; set; }

        internal void Integrate(float dt)
        {
            if (isKinematic)
            {
                return;
            }
            Vector3 v = velocity;
            if (useGravity)
            {
                v += Physics.gravity * dt;
            }
            v *= System.Math.Max(0, 1 - drag * dt);
            velocity = v;
            transform.position += v * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshCollider : Collider
    {
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }
}
