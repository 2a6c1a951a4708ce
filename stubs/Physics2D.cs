// Stand-in for Unity's 2D physics: box and circle colliders, rigidbodies moved in the fixed step, queries and
// trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public abstract Bounds bounds { get; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The offset is scaled but not rotated, unlike Unity, which turns it with the
                // object's rotation.
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }

        // The distance along a ray where it enters the shape; 0 when the origin is inside, as Unity's queries.
        internal abstract bool Cast(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal);
        internal abstract bool OverlapsCircle(Vector2 point, float radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Rotation is ignored, so a turned box acts as an upright one in every query,
                // collision and trigger; Unity's box follows the rotation.
                return new Bounds(Center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
        {
            Bounds b = bounds;
            distance = 0f;
            normal = -dir;
            if (origin.x >= b.min.x && origin.x <= b.max.x && origin.y >= b.min.y && origin.y <= b.max.y) return true;
            float tMin = 0f, tMax = maxDistance;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                Vector2 n = axis == 0 ? new Vector2(-Mathf.Sign(d), 0) : new Vector2(0, -Mathf.Sign(d));
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tMin) { tMin = t1; normal = n; }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = tMin;
            return true;
        }

        internal override bool OverlapsCircle(Vector2 point, float radius)
        {
            Bounds b = bounds;
            var closest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
            return (closest - point).sqrMagnitude <= radius * radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        }

        public override Bounds bounds => new Bounds(Center, new Vector3(WorldRadius * 2, WorldRadius * 2, 0f));

        internal override bool Cast(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
        {
            Vector2 c = Center;
            float r = WorldRadius;
            Vector2 m = origin - c;
            distance = 0f;
            normal = -dir;
            float cc = Vector2.Dot(m, m) - r * r;
            if (cc <= 0) return true;
            float b = Vector2.Dot(m, dir);
            float disc = b * b - cc;
            if (b > 0 || disc < 0) return false;
            distance = -b - Mathf.Sqrt(disc);
            if (distance > maxDistance) return false;
            normal = (origin + dir * distance - c).normalized;
            return true;
        }

        internal override bool OverlapsCircle(Vector2 point, float radius)
            => (point - Center).magnitude <= WorldRadius + radius;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        // Linear drag: the velocity is divided by (1 + drag * dt) each step.
        public float drag;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        /// <summary>
        /// No angular motion is simulated, so this flag changes nothing, while Unity's dynamic
        /// bodies turn from contacts unless it is set.
        /// </summary>
        public bool freezeRotation;
        private Vector2 _force;

        public Vector2 position => transform.position;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else _force += force;
        }

        internal void Step(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Kinematic) { transform.position += (Vector3)(velocity * dt); return; }
            velocity += (Physics2D.gravity * gravityScale + _force / mass) * dt;
            _force = Vector2.zero;
            if (drag > 0) velocity /= 1 + drag * dt;
            var own = Physics2D.Colliders().Where(c => !c.isTrigger && c.attachedRigidbody == this).ToList();
            MoveAxis(own, 0, velocity.x * dt);
            MoveAxis(own, 1, velocity.y * dt);
        }

        // Moves along one axis, then pushes back out of any solid collider it entered and stops on that axis.
        private void MoveAxis(List<Collider2D> own, int axis, float amount)
        {
            if (amount == 0f) return;
            Vector3 p = transform.position;
            if (axis == 0) p.x += amount; else p.y += amount;
            transform.position = p;
            const float skin = 1e-4f;
            foreach (var mine in own)
            {
                foreach (var other in Physics2D.Colliders())
                {
                    if (other.isTrigger || own.Contains(other)) continue;
                    Bounds a = mine.bounds, b = other.bounds;
                    // Solid contact uses bounding boxes for every shape, so a circle collides as
                    // its square. Nothing bounces, slides with friction or pushes the other body,
                    // and the layer collision matrix is not applied, unlike Unity.
                    bool overlapX = a.max.x > b.min.x + skin && a.min.x < b.max.x - skin;
                    bool overlapY = a.max.y > b.min.y + skin && a.min.y < b.max.y - skin;
                    if (!overlapX || !overlapY) continue;
                    p = transform.position;
                    if (axis == 0) p.x += amount > 0 ? b.min.x - a.max.x : b.max.x - a.min.x;
                    else p.y += amount > 0 ? b.min.y - a.max.y : b.max.y - a.min.y;
                    transform.position = p;
                    if (axis == 0) velocity.x = 0; else velocity.y = 0;
                }
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        // Unity's default contact offset: shapes this close count as touching for triggers.
        private const float ContactOffset = 0.01f;
        private static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static IEnumerable<Collider2D> Colliders() => Engine.Live<Collider2D>().Where(c => c.enabled);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!c.Cast(origin, dir, distance, out float d, out Vector2 n) || d >= best) continue;
                best = d;
                hit = new RaycastHit2D { collider = c, distance = d, normal = n, point = origin + dir * d };
            }
            return hit;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
            => Raycast(start, end - start, (end - start).magnitude, layerMask);

        /// <summary>
        /// All layers are searched by default here, while Unity's default mask is
        /// DefaultRaycastLayers, which leaves out the Ignore Raycast layer.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = AllLayers)
            => Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapsCircle(point, radius)).ToArray();

        internal static void Simulate(float dt)
        {
            foreach (var rb in Engine.Live<Rigidbody2D>().ToList()) if (!rb._destroyed) rb.Step(dt);
            UpdateTriggers();
        }

        // Enter, Stay and Exit go to both objects of each overlapping pair with a trigger and a rigidbody.
        private static void UpdateTriggers()
        {
            var all = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Pairs are not filtered by the layer collision matrix, unlike Unity, where
                    // layers set not to collide get no trigger messages.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (!Touching(a, b)) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var before = _contacts;
            _contacts = now;
            foreach (var pair in now) Send(pair, before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in before) if (!now.Contains(pair) && pair.Item1 && pair.Item2) Send(pair, "OnTriggerExit2D");
        }

        private static bool Touching(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca) return b.OverlapsCircle(ca.Center, ca.WorldRadius + ContactOffset);
            if (b is CircleCollider2D cb) return a.OverlapsCircle(cb.Center, cb.WorldRadius + ContactOffset);
            Bounds ba = a.bounds;
            ba.Expand(ContactOffset * 2);
            return ba.Intersects(b.bounds);
        }

        private static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            if (pair.a && pair.b) pair.a.gameObject.SendMessage(message, pair.b);
            if (pair.a && pair.b) pair.b.gameObject.SendMessage(message, pair.a);
        }

        internal static void Clear() => _contacts.Clear();

        // A collider that is turned off loses its contacts, so it enters again when it comes back.
        internal static void Forget(Collider2D collider) => _contacts.RemoveWhere(pair => pair.Item1 == collider || pair.Item2 == collider);
    }
}
