// Stand-in for UnityEngine.SphereCollider (Unity engine): its box is the cube around the sphere.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        public SphereCollider()
        {
        }

        internal override bool TryGetLocalBox(out Vector3 localCenter, out Vector3 localSize)
        {
            localCenter = center;
            localSize = Vector3.one * (radius * 2f);
            return true;
        }

        // A sphere stays a sphere under rotation: world radius = radius times the largest scale axis.
        internal override bool TryGetWorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            float largest = System.Math.Max(System.Math.Abs(scale.x), System.Math.Max(System.Math.Abs(scale.y), System.Math.Abs(scale.z)));
            Vector3 c = transform.TransformPoint(center);
            Vector3 r = Vector3.one * (radius * largest);
            min = c - r;
            max = c + r;
            return true;
        }
    }
}
