// Stand-in for UnityEngine.RenderTexture (Unity engine): a render target with a size; nothing is rendered into it,
// so reading it back (Texture2D.ReadPixels) gives the clear colour of the camera that targets it.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        bool _created;

        public int depth;

        public static RenderTexture active { get; set; }

        internal RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            _width = width;
            _height = height;
            this.depth = depth;
        }

        public bool Create()
        {
            _created = true;
            return true;
        }

        public void Release()
        {
            _created = false;
        }

        public bool IsCreated()
        {
            return _created;
        }
    }
}
