// Stand-in for UnityEngine.Physics (Unity engine): queries over the colliders' world bounding boxes (enabled colliders of
// active objects whose layer is in the mask); each fixed step moves the rigidbodies and sends the trigger/collision
// messages (see PhysicsContacts).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

        // Kept for the game to read; the stand-in applies no gravity.
        public static Vector3 gravity = DefaultGravity;

        // ---- Raycast ----
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, direction, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction, false).ToArray();
        }

        // ---- Casts: the swept shape is taken as its bounding box ----
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, direction, Vector3.one * radius, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCastAll(ray.origin, radius, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, Vector3.one * radius, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();
        }

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 half = (point2 - point1) * 0.5f;
            Vector3 grow = new Vector3(System.Math.Abs(half.x) + radius, System.Math.Abs(half.y) + radius, System.Math.Abs(half.z) + radius);
            return Nearest(Cast((point1 + point2) * 0.5f, direction, grow, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);
        }

        // ---- Overlaps ----
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> result = new List<Collider>();
            Vector3 min, max;
            foreach (Collider c in QueryColliders(layerMask, queryTriggerInteraction))
            {
                if (c.TryGetWorldBox(out min, out max) && PhysicsMath.SphereOverlapsBox(position, radius, min, max))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 qmin, qmax;
            PhysicsMath.RotatedBox(center, halfExtents, orientation, out qmin, out qmax);
            List<Collider> result = new List<Collider>();
            Vector3 min, max;
            foreach (Collider c in QueryColliders(layerMask, queryTriggerInteraction))
            {
                if (c.TryGetWorldBox(out min, out max) && PhysicsMath.BoxesOverlap(qmin, qmax, min, max))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        // ---- machinery ----

        // The colliders physics sees: enabled, on active objects; of those, the ones in the mask and allowed by the trigger rule.
        internal static List<Collider> LiveColliders()
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.IsLive)
                {
                    result.Add(c);
                }
            }
            return result;
        }

        private static IEnumerable<Collider> QueryColliders(int layerMask, QueryTriggerInteraction triggers)
        {
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (c.isTrigger && triggers == QueryTriggerInteraction.Ignore)
                {
                    continue;
                }
                yield return c;
            }
        }

        // Every hit along the sweep, nearest first (ties keep scene order).
        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, Vector3 grow, float maxDistance, int layerMask,
            QueryTriggerInteraction triggers, bool includeStartOverlap)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude == 0f)
            {
                return hits;
            }
            Vector3 min, max;
            foreach (Collider c in QueryColliders(layerMask, triggers))
            {
                RaycastHit hit;
                if (c.TryGetWorldBox(out min, out max)
                    && PhysicsMath.CastAgainst(c, min, max, origin, direction, grow, maxDistance, includeStartOverlap, out hit))
                {
                    hits.Add(hit);
                }
            }
            List<RaycastHit> sorted = new List<RaycastHit>(hits.Count);
            foreach (RaycastHit h in hits)
            {
                int i = sorted.Count;
                while (i > 0 && sorted[i - 1].distance > h.distance)
                {
                    i--;
                }
                sorted.Insert(i, h);
            }
            return sorted;
        }

        private static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            if (hits.Count == 0)
            {
                hitInfo = default(RaycastHit);
                return false;
            }
            hitInfo = hits[0];
            return true;
        }

        internal static void StandInFixedStep()
        {
            PhysicsContacts.Step(Time.fixedDeltaTime);
        }

        internal static void StandInReset()
        {
            gravity = DefaultGravity;
            PhysicsContacts.Clear();
        }
    }
}
