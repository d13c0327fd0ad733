// Stand-in for UnityEngine.MeshRenderer (Unity engine): a renderer for a MeshFilter's mesh (nothing is drawn).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        public MeshRenderer()
        {
        }
    }
}
