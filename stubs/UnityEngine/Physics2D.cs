// Stand-in for the Unity engine: plain 2D physics, bodies moved by their velocity, contacts sent as messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // The mass is 1.
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    // Points are taken from the object's position plus the offset.
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    // No solver: each step moves the bodies, then tests every pair of colliders where one has a body.
    internal static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> Contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            var live = Engine.Objects.Where(o => o.activeInHierarchy).ToArray();
            // Bodies move by velocity alone with no gravity, unlike Unity, where a dynamic body
            // falls under gravity by default.
            foreach (var body in live.SelectMany(o => o._components.OfType<Rigidbody2D>()))
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            var colliders = live.SelectMany(o => o._components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null
                        || !Overlap(a, b) && !Overlap(b, a)) continue;
                    now.Add((a, b));
                    Tell(a, b, Contacts.Contains((a, b)) ? "Stay" : "Enter");
                }
            foreach (var (a, b) in Contacts.Where(p => !now.Contains(p) && !p.Item1._destroyed && !p.Item2._destroyed).ToArray())
                Tell(a, b, "Exit");
            Contacts = now;
        }

        static void Tell(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.Send(a.gameObject, "OnTrigger" + phase + "2D", b);
                Engine.Send(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                Engine.Send(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = b.gameObject });
                Engine.Send(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { gameObject = a.gameObject });
            }
        }

        // Circle against circle, or circle against each segment of an edge.
        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (!(a is CircleCollider2D circle)) return false;
            Vector2 centre = (Vector2)circle.transform.position + circle.offset;
            if (b is CircleCollider2D other)
                return Vector2.Distance(centre, (Vector2)other.transform.position + other.offset) < circle.radius + other.radius;
            var edge = (EdgeCollider2D)b;
            Vector2 origin = (Vector2)edge.transform.position + edge.offset;
            for (int k = 0; k + 1 < edge.points.Length; k++)
            {
                Vector2 p = origin + edge.points[k], q = origin + edge.points[k + 1], d = q - p;
                float lengthSquared = d.x * d.x + d.y * d.y;
                float t = lengthSquared == 0 ? 0 : Mathf.Clamp01(((centre.x - p.x) * d.x + (centre.y - p.y) * d.y) / lengthSquared);
                if (Vector2.Distance(centre, p + d * t) < circle.radius) return true;
            }
            return false;
        }
    }
}
