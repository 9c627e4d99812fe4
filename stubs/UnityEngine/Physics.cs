// Stand-in for the Unity engine's physics queries (UnityEngine.Physics, Ray, RaycastHit, Collider,
// BoxCollider). Rays, lines and sphere sweeps are tested against the axis-aligned boxes placed in the
// scene, honouring layer masks; nothing else is hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public int layer;
    }

    /// <summary>An axis-aligned box: center and size in world space. Every live box takes part in the queries.</summary>
    public class BoxCollider : Collider
    {
        internal static readonly List<BoxCollider> all = new List<BoxCollider>();
        /// <summary>
        /// Center and size are read in world space and the box never turns, unlike Unity, where
        /// center is local to the transform and the box follows its rotation and scale.
        /// </summary>
        public Vector3 center, size;
        public BoxCollider() { all.Add(this); }

        /// <summary>Host call: a box on a new GameObject.</summary>
        public static BoxCollider Place(Vector3 center, Vector3 size, int layer = 0)
        {
            var box = new GameObject("Box").AddComponent<BoxCollider>();
            box.center = center; box.size = size; box.layer = layer;
            box.transform.position = center;
            return box;
        }

        /// <summary>Slab test of a ray, inflated by radius; distance of entry and the face normal.</summary>
        internal bool Hit(Vector3 o, Vector3 d, float radius, out float dist, out Vector3 normal)
        {
            dist = 0f; normal = Vector3.zero;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            // A sphere sweep tests the box grown by the radius on every side, so it reports hits
            // near edges and corners that Unity's rounded sweep would miss.
            Vector3 half = size * 0.5f + new Vector3(radius, radius, radius);
            for (int i = 0; i < 3; i++)
            {
                float lo = center[i] - half[i], hi = center[i] + half[i];
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo || o[i] > hi) return false;
                    continue;
                }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                Vector3 n = Vector3.zero; n[i] = -1f;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; n[i] = 1f; }
                if (t1 > tMin) { tMin = t1; normal = n; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (tMax < 0f) return false;
            dist = Math.Max(0f, tMin);
            // A ray starting inside a box hits it at distance 0, unlike Unity, whose casts do not
            // report a collider that already contains or overlaps the origin.
            if (tMin < 0f) normal = -d;
            return true;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        static bool Cast(Vector3 origin, Vector3 dir, float radius, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            Vector3 d = dir.normalized;
            bool any = false;
            float best = maxDistance;
            foreach (BoxCollider box in BoxCollider.all)
            {
                if (box.destroyed || !box.enabled || (layerMask & (1 << box.layer)) == 0) continue;
                if (!box.Hit(origin, d, radius, out float dist, out Vector3 n) || dist > best) continue;
                best = dist; any = true;
                hit = new RaycastHit { point = origin + d * dist, normal = n, distance = dist, collider = box };
            }
            return any;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, 0f, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, 0f, out RaycastHit _, maxDistance, layerMask);
        }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            Vector3 d = end - start;
            return Cast(start, d, 0f, out RaycastHit _, d.magnitude, layerMask);
        }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, radius, out hitInfo, maxDistance, layerMask);
        }
    }
}
