// Stand-in for UnityEngine.Collider (Unity engine): a collider is its world axis-aligned bounding box; physics queries
// and the trigger/collision messages test these boxes.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        [SerializeField] private bool _enabled = true;

        internal Collider()
        {
        }

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        // World axis-aligned box; an empty Bounds when the collider has no shape (a MeshCollider without a mesh).
        public Bounds bounds
        {
            get
            {
                Vector3 min, max;
                if (!TryGetWorldBox(out min, out max))
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 min, max;
            if (!TryGetWorldBox(out min, out max))
            {
                return false;
            }
            return PhysicsMath.CastAgainst(this, min, max, ray.origin, ray.direction, Vector3.zero, maxDistance, false, out hitInfo);
        }

        // The local box: centre and size in the collider's own space. False when there is no shape.
        internal virtual bool TryGetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
            return false;
        }

        // The world box: the local box's eight corners through the Transform (position, rotation, lossy scale).
        internal virtual bool TryGetWorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 center, size;
            if (!TryGetLocalBox(out center, out size))
            {
                min = Vector3.zero;
                max = Vector3.zero;
                return false;
            }
            PhysicsMath.TransformBox(transform, center, size * 0.5f, out min, out max);
            return true;
        }

        // Takes part in physics: enabled, on an active object, not destroyed.
        internal bool IsLive
        {
            get { return this != null && _enabled && gameObject != null && gameObject.activeInHierarchy; }
        }
    }
}
