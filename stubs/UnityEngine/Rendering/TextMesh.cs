// Stand-in for UnityEngine.TextMesh (Unity engine): 3D text that keeps its text and colour (nothing is drawn).
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f, 1f);

        public TextMesh()
        {
        }
    }
}
