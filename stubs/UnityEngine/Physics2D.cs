// Stand-in for Unity's 2D physics, plain: circle colliders (radius x scale), rigidbodies (MovePosition at the
// step, velocity, angular velocity, forces), and enter messages for pairs that start to overlap.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Only the x scale counts here, while Unity scales a circle collider by the larger of its
        /// x and y scale.
        /// </summary>
        internal float WorldRadius { get { return radius * System.Math.Abs(transform.localScale.x); } }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public float angularVelocity;
        internal Vector2? target;

        public Vector2 position { get { return transform.position; } set { transform.position = value; } }

        public void MovePosition(Vector2 position) { target = position; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force * ((mode == ForceMode2D.Impulse ? 1 : Host.FrameTime) / mass);
        }

        /// <summary>
        /// Torque is divided by mass here; Unity divides it by the body's rotational inertia.
        /// </summary>
        public void AddTorque(float torque) { angularVelocity += torque * Host.FrameTime / mass; }
    }

    public class Collision2D
    {
        public Rigidbody2D rigidbody { get; internal set; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        internal static void Step(float dt)
        {
            var bodies = new List<Rigidbody2D>();
            var colliders = new List<CircleCollider2D>();
            var withBody = new HashSet<CircleCollider2D>();
            foreach (var go in Host.objects)
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                var body = go.GetComponent<Rigidbody2D>();
                if (body != null) bodies.Add(body);
                foreach (var c in go.components)
                {
                    if (!(c is CircleCollider2D cc)) continue;
                    colliders.Add(cc);
                    if (body != null) withBody.Add(cc);
                }
            }
            foreach (var rb in bodies)
            {
                // No gravity and no collision response are applied here, unlike Unity's default
                // gravity and contact solving.
                rb.position = rb.target ?? rb.position + rb.velocity * dt;
                rb.target = null;
                if (rb.angularVelocity != 0) rb.transform.Rotate(new Vector3(0, 0, rb.angularVelocity * dt));
            }

            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            var entered = new List<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (!withBody.Contains(a) && !withBody.Contains(b)) continue;
                    if (Vector2.Distance(a.transform.position, b.transform.position) >= a.WorldRadius + b.WorldRadius) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) entered.Add((a, b));
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);

            foreach (var (a, b) in entered)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    SendTo(a.gameObject, "OnTriggerEnter2D", b);
                    SendTo(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    SendTo(a.gameObject, "OnCollisionEnter2D", new Collision2D { rigidbody = b.GetComponent<Rigidbody2D>() });
                    SendTo(b.gameObject, "OnCollisionEnter2D", new Collision2D { rigidbody = a.GetComponent<Rigidbody2D>() });
                }
            }
        }

        static void SendTo(GameObject go, string message, object argument)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && b.Live) Host.Send(b, message, argument);
        }
    }
}
