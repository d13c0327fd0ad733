// Stand-in for UnityEngine.BoxCollider (Unity engine): a box given by centre and size in local space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public BoxCollider()
        {
        }

        internal override bool TryGetLocalBox(out Vector3 localCenter, out Vector3 localSize)
        {
            localCenter = center;
            localSize = size;
            return true;
        }
    }
}
