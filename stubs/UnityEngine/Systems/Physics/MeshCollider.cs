// Stand-in for UnityEngine.MeshCollider (Unity engine): its box encloses the vertices of the mesh of the object's
// MeshFilter (the mesh Unity gives a MeshCollider when it is added); no mesh or an empty one, no shape.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public MeshCollider()
        {
        }

        internal override bool TryGetLocalBox(out Vector3 localCenter, out Vector3 localSize)
        {
            localCenter = Vector3.zero;
            localSize = Vector3.zero;
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.sharedMesh : null;
            if (mesh == null || mesh.vertexCount == 0)
            {
                return false;
            }
            Vector3[] vertices = mesh.vertices;
            Vector3 min = vertices[0];
            Vector3 max = vertices[0];
            for (int i = 1; i < vertices.Length; i++)
            {
                min = Vector3.Min(min, vertices[i]);
                max = Vector3.Max(max, vertices[i]);
            }
            localCenter = (min + max) * 0.5f;
            localSize = max - min;
            return true;
        }
    }
}
