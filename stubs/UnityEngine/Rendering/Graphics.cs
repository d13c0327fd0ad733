// Stand-in for UnityEngine.Graphics (Unity engine): immediate drawing calls, which draw nothing here.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
        }
    }
}
