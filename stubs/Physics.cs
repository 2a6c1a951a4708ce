// Stand-in for Unity's 3D physics, as far as the scripts use it: box colliders and Physics.Raycast.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                var scaled = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z));
                // Only the center follows the rotation here, so a turned box keeps the
                // axis-aligned extents of its unrotated size, while Unity's bounds grow to enclose
                // the rotated box.
                return new Bounds(transform.TransformPoint(center), scaled);
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        private static IEnumerable<Collider> Colliders() => Engine.Live<Collider>().Where(c => c.enabled);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                Bounds b = c.bounds;
                float tMin = 0f, tMax = maxDistance;
                bool hit = true;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
                    float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
                    float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
                    if (Mathf.Abs(d) < 1e-8f) { hit = o >= lo && o <= hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                    tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                    hit = tMin <= tMax;
                }
                if (!hit || tMin >= best) continue;
                best = tMin;
                // The normal is the reversed ray direction, and an origin inside a box hits at
                // distance 0; Unity returns the surface normal and does not hit a collider that
                // contains the origin.
                hitInfo = new RaycastHit { collider = c, distance = tMin, point = origin + dir * tMin, normal = -dir };
            }
            return hitInfo.collider != null;
        }
    }
}
