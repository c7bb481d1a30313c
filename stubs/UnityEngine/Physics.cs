// Stand-in for the Unity engine: ray and line queries against the live colliders' world bounds.
namespace UnityEngine
{
    public static class Physics
    {
        // The nearest enabled collider on an active object in the layer mask that the ray enters within maxDistance.
        // Triggers are hit too, and a collider the ray starts inside is not, as by default in the engine.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, out hitInfo, maxDistance, layerMask, true, null);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        // The same, skipping triggers unless asked and the colliders in the ignored object's hierarchy.
        internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, bool triggers, Transform ignore)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            foreach (var c in Engine.Colliders)
            {
                var go = c.gameObject;
                if (c.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                if (!c.enabled || (c.isTrigger && !triggers) || (ignore != null && c.transform.IsChildOf(ignore))) continue;
                if (Enter(c.physicsBounds, origin, dir, out float d) && d <= maxDistance && (!found || d < hitInfo.distance))
                {
                    hitInfo = new RaycastHit(c, origin + dir * d, d);
                    found = true;
                }
            }
            return found;
        }

        // How far a ray goes before it enters the box (slab method); a ray from inside never enters.
        static bool Enter(Bounds b, Vector3 origin, Vector3 dir, out float distance)
        {
            distance = 0f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 min = b.min, max = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (dir[i] == 0f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                near = Mathf.Max(near, t1);
                far = Mathf.Min(far, t2);
                if (near > far || far < 0f) return false;
            }
            distance = near;
            return near >= 0f;
        }
    }
}
