// Stand-in for UnityEngine.RaycastHit (Unity engine): what a physics query hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Collider _collider;
        private Vector3 _point;
        private Vector3 _normal;
        private float _distance;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            _collider = collider;
            _point = point;
            _normal = normal;
            _distance = distance;
        }

        public Collider collider
        {
            get { return _collider; }
        }

        public Vector3 point
        {
            get { return _point; }
            set { _point = value; }
        }

        public Vector3 normal
        {
            get { return _normal; }
            set { _normal = value; }
        }

        public float distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        public Transform transform
        {
            get { return _collider != null ? _collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return _collider != null ? _collider.attachedRigidbody : null; }
        }
    }
}
