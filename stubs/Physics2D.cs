/*
 * Stand-in for the Unity engine's 2D physics: not the physics engine, a plain one that lets the
 * scripts run. A Rigidbody2D (no gravity) moves its object each fixed step. Colliders are
 * axis-aligned boxes of their size around the object's position. Two enabled, overlapping
 * colliders, at least one with a Rigidbody2D, send OnCollisionEnter2D/Stay2D to the behaviours of
 * both objects, or OnTriggerEnter2D/Stay2D/Exit2D where either is a trigger; they do not push
 * each other apart. Raycast gives the nearest collider hit, skipping those that hold the origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyConstraints2D constraints;
        Vector2 force;

        /// <summary>
        /// The force is stored and applied without mass at the next step, as for a body of mass 1.
        /// Unity divides it by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) => this.force += force;

        internal void Integrate(float dt)
        {
            velocity += force * dt;
            force = Vector2.zero;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.Rotate(0, 0, angularVelocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        static int count;
        internal int id;
        public Vector2 size = Vector2.one;
        public bool isTrigger;

        internal int Id => id == 0 ? id = ++count : id;
        internal Vector2 min => (Vector2)transform.position - size / 2;
        internal Vector2 max => (Vector2)transform.position + size / 2;
        internal bool alive => !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D { }

    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, float distance) { this.collider = collider; this.distance = distance; }
        public Collider2D collider { get; }
        public float distance { get; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Engine.Objects().SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        internal static void Step(float dt)
        {
            foreach (var body in Engine.Objects().SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList()) body.Integrate(dt);
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders)
            {
                var bodyA = a.GetComponentInParent<Rigidbody2D>();
                if (bodyA is null) continue;
                foreach (var b in colliders)
                {
                    var bodyB = b.GetComponentInParent<Rigidbody2D>();
                    if (ReferenceEquals(bodyA, bodyB) || !(bodyB is null) && b.Id < a.Id) continue;
                    Vector2 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
                    if (aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y)
                        now.Add(a.Id < b.Id ? (a, b) : (b, a));
                }
            }
            foreach (var (a, b) in now)
            {
                bool enter = !touching.Contains((a, b)), trigger = a.isTrigger || b.isTrigger;
                Tell(a, b, trigger ? (enter ? "OnTriggerEnter2D" : "OnTriggerStay2D") : (enter ? "OnCollisionEnter2D" : "OnCollisionStay2D"), trigger);
            }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && a.alive && b.alive) Tell(a, b, a.isTrigger || b.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D", a.isTrigger || b.isTrigger);
            touching = now;
        }

        static void Tell(Collider2D a, Collider2D b, string message, bool trigger)
        {
            if (a.alive && b.alive) Engine.Send(a.gameObject, message, trigger ? b : (object)new Collision2D(b));
            if (a.alive && b.alive) Engine.Send(b.gameObject, message, trigger ? a : (object)new Collision2D(a));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            Collider2D found = null;
            float best = distance;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 min = c.min, max = c.max;
                if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y) continue;
                float near = 0, far = float.PositiveInfinity;
                if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far) && near < best)
                {
                    best = near;
                    found = c;
                }
            }
            return found is null ? default : new RaycastHit2D(found, best);
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-6f) return origin > min && origin < max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
