// Stand-in for the Unity engine: ray casts against the colliders of the scene (each taken as its world-space box).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            var hits = RaycastAll(ray, distance, layerMask);
            hitInfo = default(RaycastHit);
            if (hits.Length == 0)
            {
                return false;
            }
            hitInfo = hits[0];
            return true;
        }

        /// <summary>Every collider the ray meets within the distance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var go in Runtime.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (var c in go.components)
                {
                    var collider = c as Collider;
                    if (collider == null || !collider.enabled || collider.destroyed)
                    {
                        continue;
                    }
                    float at;
                    Vector3 normal;
                    // Every collider, whatever its kind, is tested as its axis-aligned world
                    // bounds box. Unity tests the collider's real shape instead.
                    if (Hit(ray, collider.bounds, out at, out normal) && at <= distance)
                    {
                        hits.Add(new RaycastHit(collider, ray.GetPoint(at), normal, at));
                    }
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>Where the ray enters the box (the slab method), and the face it enters by.</summary>
        static bool Hit(Ray ray, Bounds box, out float enter, out Vector3 normal)
        {
            enter = 0f;
            float exit = float.PositiveInfinity;
            normal = Vector3.zero;
            Vector3 o = ray.origin, d = ray.direction, min = box.min, max = box.max;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Mathf.Abs(d[axis]) < 1e-8f)
                {
                    if (o[axis] < min[axis] || o[axis] > max[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - o[axis]) / d[axis];
                float t2 = (max[axis] - o[axis]) / d[axis];
                float sign = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    sign = 1f;
                }
                // Unity does not detect a collider whose box contains the ray origin. Here, enter
                // stays 0 when the origin is inside the box, because every t1 is negative. So Hit
                // still reports a hit at distance 0, with a zero normal.
                if (t1 > enter)
                {
                    enter = t1;
                    normal = Vector3.zero;
                    normal[axis] = sign;
                }
                exit = Mathf.Min(exit, t2);
                if (enter > exit)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
