// Engine stand-in (Unity is not here): box colliders and raycasts against them. No physics simulation.
using System;
using System.Linq;

namespace UnityEngine
{
    public class BoxCollider : Behaviour
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The distance along the ray to where it enters the box, or null where it misses.
        internal float? Intersect(Ray ray)
        {
            Quaternion toLocal = Quaternion.Inverse(transform.rotation);
            Vector3 o = toLocal * (ray.origin - transform.position) - center, d = toLocal * ray.direction;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (Math.Abs(origin[i]) > half[i])
                        return null;
                    continue;
                }
                float t1 = (-half[i] - origin[i]) / dir[i], t2 = (half[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0)
                return null;
            // A ray starting inside the box hits it at distance 0 here, while Unity's raycasts do
            // not detect colliders they start inside.
            return Math.Max(near, 0f);
        }
    }

    public struct RaycastHit
    {
        public float distance { get; internal set; }
        public BoxCollider collider { get; internal set; }
    }

    public static class LayerMask
    {
        // Unity's built-in layers, then this game's user layers.
        private static readonly string[] layers =
            { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Villa", "Road" };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var hits = PlayerLoop.Active<BoxCollider>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                .Select(c => (collider: c, distance: c.Intersect(ray)))
                .Where(h => h.distance <= maxDistance)
                .OrderBy(h => h.distance);
            foreach (var (collider, distance) in hits)
            {
                hitInfo = new RaycastHit { collider = collider, distance = distance.Value };
                return true;
            }
            return false;
        }
    }
}
