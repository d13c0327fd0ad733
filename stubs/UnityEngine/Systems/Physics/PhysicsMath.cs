// Stand-in machinery (no Unity counterpart): box maths behind the Physics stand-in's queries.
namespace UnityEngine
{
    internal static class PhysicsMath
    {
        // The world axis-aligned box around a local box (centre, half size) seen through a Transform.
        internal static void TransformBox(Transform transform, Vector3 center, Vector3 half, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    center.x + ((i & 1) == 0 ? -half.x : half.x),
                    center.y + ((i & 2) == 0 ? -half.y : half.y),
                    center.z + ((i & 4) == 0 ? -half.z : half.z));
                Vector3 w = transform.TransformPoint(corner);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
        }

        // The axis-aligned box around a box of the given half size turned by a rotation.
        internal static void RotatedBox(Vector3 center, Vector3 half, Quaternion rotation, out Vector3 min, out Vector3 max)
        {
            min = center;
            max = center;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    (i & 1) == 0 ? -half.x : half.x,
                    (i & 2) == 0 ? -half.y : half.y,
                    (i & 4) == 0 ? -half.z : half.z);
                Vector3 w = center + rotation * corner;
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
        }

        // Touching counts (a flat mesh's box has no thickness; resting contact counts in Unity too).
        internal static bool BoxesOverlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
        {
            return minA.x <= maxB.x && maxA.x >= minB.x
                && minA.y <= maxB.y && maxA.y >= minB.y
                && minA.z <= maxB.z && maxA.z >= minB.z;
        }

        internal static Vector3 ClosestPoint(Vector3 min, Vector3 max, Vector3 p)
        {
            return new Vector3(Clamp(p.x, min.x, max.x), Clamp(p.y, min.y, max.y), Clamp(p.z, min.z, max.z));
        }

        internal static bool SphereOverlapsBox(Vector3 center, float radius, Vector3 min, Vector3 max)
        {
            return (ClosestPoint(min, max, center) - center).sqrMagnitude <= radius * radius;
        }

        // Sweeps a box of half size `grow` (zero for a ray) from origin along direction against the box [min, max]:
        // a ray against the box grown by `grow`. A start inside is no hit, unless includeStartOverlap (then distance 0,
        // normal against the direction, point zero, as Unity's *CastAll report it).
        internal static bool CastAgainst(Collider collider, Vector3 min, Vector3 max, Vector3 origin, Vector3 direction,
            Vector3 grow, float maxDistance, bool includeStartOverlap, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (direction.sqrMagnitude == 0f)
            {
                return false;
            }
            Vector3 dir = direction.normalized;
            Vector3 gmin = min - grow;
            Vector3 gmax = max + grow;
            bool inside = origin.x > gmin.x && origin.x < gmax.x && origin.y > gmin.y && origin.y < gmax.y
                && origin.z > gmin.z && origin.z < gmax.z;
            if (inside)
            {
                if (!includeStartOverlap)
                {
                    return false;
                }
                hit = new RaycastHit(collider, Vector3.zero, -dir, 0f);
                return true;
            }
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            int enterAxis = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis];
                float d = dir[axis];
                float lo = gmin[axis];
                float hi = gmax[axis];
                if (d == 0f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d;
                float t2 = (hi - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    enterAxis = axis;
                }
                if (t2 < tExit)
                {
                    tExit = t2;
                }
            }
            if (enterAxis < 0 || tEnter > tExit || tEnter < 0f || tEnter > maxDistance)
            {
                return false;
            }
            Vector3 normal = Vector3.zero;
            normal[enterAxis] = dir[enterAxis] > 0f ? -1f : 1f;
            Vector3 center = origin + dir * tEnter;
            Vector3 point = ClosestPoint(min, max, center);
            hit = new RaycastHit(collider, point, normal, tEnter);
            return true;
        }

        private static float Clamp(float v, float lo, float hi)
        {
            return v < lo ? lo : (v > hi ? hi : v);
        }
    }
}
