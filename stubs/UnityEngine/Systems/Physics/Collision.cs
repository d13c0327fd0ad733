// Stand-in for UnityEngine.Collision (Unity engine): the other side of a contact, passed to OnCollisionEnter/Stay/Exit.
namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider _collider;
        private readonly Vector3 _relativeVelocity;

        internal Collision(Collider other, Vector3 relativeVelocity)
        {
            _collider = other;
            _relativeVelocity = relativeVelocity;
        }

        public Collider collider
        {
            get { return _collider; }
        }

        public GameObject gameObject
        {
            get { return _collider != null ? _collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return _collider != null ? _collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return _collider != null ? _collider.attachedRigidbody : null; }
        }

        public Vector3 relativeVelocity
        {
            get { return _relativeVelocity; }
        }
    }
}
