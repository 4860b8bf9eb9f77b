// Stand-in for the Unity engine (not Unity's code): 2D physics queries over circle and box colliders,
// and rigidbodies that keep their settings and move by their velocity each fixed step. There is no
// solver: the host delivers OnCollisionEnter2D / OnTriggerEnter2D with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool simulated = true;
        public RigidbodyInterpolation2D interpolation;
        public CollisionDetectionMode2D collisionDetectionMode;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position) { this.position = position; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        internal void Simulate(float dt)
        {
            if (!simulated) return;
            // Only velocity moves the body: gravityScale, drag and angularDrag are kept but never
            // applied, unlike Unity, where gravity and drag change the velocity each step.
            position += velocity * dt;
            if (angularVelocity != 0f) transform.rotation = Quaternion.Euler(0f, 0f, transform.eulerAngles.z + angularVelocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 center { get { return (Vector2)transform.position + offset; } }

        internal Vector2 halfExtents
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                if (this is BoxCollider2D box) return new Vector2(Math.Abs(box.size.x * scale.x), Math.Abs(box.size.y * scale.y)) / 2f;
                // A collider that is neither a box nor a circle, such as CompositeCollider2D, gets
                // zero extents and acts as a point at its center. In Unity a composite has the
                // outline of the shapes it merges.
                float r = this is CircleCollider2D circle ? circle.radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)) : 0f;
                return new Vector2(r, r);
            }
        }

        internal bool Overlaps(Vector2 point, float radius)
        {
            Vector2 half = halfExtents, d = point - center;
            if (!(this is BoxCollider2D)) return d.magnitude <= half.x + radius;
            // The box is tested as axis-aligned and the transform's rotation is ignored, unlike
            // Unity, where a BoxCollider2D turns with its object.
            var nearest = new Vector2(Mathf.Clamp(d.x, -half.x, half.x), Mathf.Clamp(d.y, -half.y, half.y));
            return (d - nearest).magnitude <= radius;
        }

        // Distance along the unit direction to the first point of this shape, or -1 for a miss.
        internal float Cast(Vector2 origin, Vector2 direction)
        {
            if (Overlaps(origin, 0f)) return 0f;
            Vector2 half = halfExtents, o = origin - center;
            if (!(this is BoxCollider2D))
            {
                float b = Vector2.Dot(o, direction), c = o.sqrMagnitude - half.x * half.x, disc = b * b - c;
                float t = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
                return disc < 0f || t < 0f ? -1f : t;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float p = axis == 0 ? o.x : o.y, d = axis == 0 ? direction.x : direction.y, h = axis == 0 ? half.x : half.y;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (Math.Abs(p) > h) return -1f;
                    continue;
                }
                float t1 = (-h - p) / d, t2 = (h - p) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0f ? near : -1f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CompositeCollider2D : Collider2D { }

    public class Collision2D
    {
        // The host makes one for the collider that was hit.
        public Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Collider2D, Collider2D)> _ignored = new HashSet<(Collider2D, Collider2D)>();

        private static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(layerMask).Where(c => c.Overlaps(point, radius)).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            direction = direction.normalized;
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = c.Cast(origin, direction);
                if (t < 0f || t > distance || t >= hit.distance) continue;
                hit = new RaycastHit2D { collider = c, point = origin + direction * t, distance = t };
            }
            return hit.collider == null ? new RaycastHit2D() : hit;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) _ignored.Add((collider1, collider2));
            else _ignored.Remove((collider1, collider2));
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return _ignored.Contains((collider1, collider2)) || _ignored.Contains((collider2, collider1));
        }
    }
}
