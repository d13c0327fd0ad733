// Stand-in for UnityEngine.SpriteRenderer (Unity engine): keeps its sprite and tint (nothing is drawn).
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);

        public SpriteRenderer()
        {
        }
    }
}
