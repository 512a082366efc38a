// Stand-in for the Unity engine's 2D physics (UnityEngine): bodies move by their velocity, colliders
// are unrotated circles and boxes, and triggers tell both objects when they begin or stop touching.
// There is no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Steps 2D bodies by velocity, gravity and drag, then tests every pair of enabled colliders on
    /// active objects. A pair is kept where either collider is a trigger, the two sit on different
    /// objects, and they do not share one body. Pairs new since the last step get OnTriggerEnter2D,
    /// pairs gone get OnTriggerExit2D, and the set is kept static across steps.
    /// </summary>
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float drag;
        public float gravityScale = 1;
        public bool simulated = true;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }

        /// <summary>
        /// Divides by mass, where Unity divides by the body's rotational inertia.
        /// </summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        // A radius for a circle; a box has none and gives its half size instead.
        internal virtual float Radius => -1;
        internal virtual Vector2 HalfSize => Vector2.zero;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }

                return null;
            }
        }

        internal bool Meets(Vector2 center, float radius, Vector2 halfSize)
        {
            Vector2 a = transform.position;
            if (Radius >= 0 && radius >= 0)
            {
                return (a - center).magnitude <= Radius + radius;
            }

            if (Radius >= 0 || radius >= 0)
            {
                Vector2 circle = Radius >= 0 ? a : center;
                Vector2 box = Radius >= 0 ? center : a;
                Vector2 half = Radius >= 0 ? halfSize : HalfSize;
                var nearest = new Vector2(Mathf.Clamp(circle.x, box.x - half.x, box.x + half.x), Mathf.Clamp(circle.y, box.y - half.y, box.y + half.y));
                return (circle - nearest).magnitude <= (Radius >= 0 ? Radius : radius);
            }

            return Mathf.Abs(a.x - center.x) <= HalfSize.x + halfSize.x && Mathf.Abs(a.y - center.y) <= HalfSize.y + halfSize.y;
        }

        internal bool Meets(Collider2D other)
        {
            return Meets(other.transform.position, other.Radius, other.HalfSize);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 HalfSize => size / 2;
    }

    // Taken as the box around the capsule.
    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        internal override Vector2 HalfSize => size / 2;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(Engine.objects.Where(g => g.activeInHierarchy))
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Meets(point, radius, Vector2.zero))
                .ToArray();
        }

        private static List<Collider2D> Colliders(IEnumerable<GameObject> active)
        {
            return active.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        internal static void Step(List<GameObject> active)
        {
            foreach (Rigidbody2D body in active.SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(b => b.simulated))
            {
                body.velocity += new Vector2(0, -9.81f) * (body.gravityScale * Time.deltaTime);
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                body.transform.rotation *= Quaternion.AngleAxis(body.angularVelocity * Time.deltaTime, Vector3.forward);
                body.velocity *= 1 / (1 + Time.deltaTime * body.drag);
            }

            List<Collider2D> colliders = Colliders(active);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D a = colliders[i];
                Rigidbody2D body = a.attachedRigidbody;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D b = colliders[j];
                    // Two colliders with no Rigidbody2D between them still form a pair here; Unity
                    // reports trigger contacts only when at least one of them has a body.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (body == null || body != b.attachedRigidbody) && a.Meets(b))
                    {
                        now.Add((a, b));
                    }
                }
            }

            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                Tell(pair.Item1, pair.Item2, "OnTriggerEnter2D");
            }

            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                Tell(pair.Item1, pair.Item2, "OnTriggerExit2D");
            }

            touching.Clear();
            touching.UnionWith(now);
        }

        // Each side hears of the other, on its own object and on its body's object.
        private static void Tell(Collider2D a, Collider2D b, string message)
        {
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                var receivers = new List<GameObject> { self.gameObject };
                Rigidbody2D body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject)
                {
                    receivers.Add(body.gameObject);
                }

                // As with Unity's callbacks on disable, an object that has just gone inactive still
                // hears that it stopped touching.
                foreach (GameObject receiver in receivers.Where(r => Object.Alive(r)))
                {
                    receiver.components.OfType<MonoBehaviour>().ToList().ForEach(s => Engine.Send(s, message, other));
                }
            }
        }
    }
}
