// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity engine): a renderer for a skinned mesh (state only).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;

        public SkinnedMeshRenderer()
        {
        }
    }
}
