// Stand-in for UnityEngine.CapsuleCollider (Unity engine): its box encloses the capsule (radius across, height along
// its direction axis: 0 = X, 1 = Y, 2 = Z).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        public CapsuleCollider()
        {
        }

        internal override bool TryGetLocalBox(out Vector3 localCenter, out Vector3 localSize)
        {
            float across = radius * 2f;
            float along = System.Math.Max(height, across);
            localCenter = center;
            localSize = new Vector3(direction == 0 ? along : across, direction == 1 ? along : across, direction == 2 ? along : across);
            return true;
        }
    }
}
