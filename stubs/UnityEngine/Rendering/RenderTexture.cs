// Stand-in for UnityEngine.RenderTexture (Unity engine): a render target with a size and pixels (row 0 at the bottom);
// the cameras that target it draw into it when it is read back (Texture2D.ReadPixels), see CameraDrawing.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        bool _created;
        Color32[] _pixels;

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

        internal Color32[] StandInPixels()
        {
            if (_pixels == null || _pixels.Length != _width * _height)
                _pixels = new Color32[_width * _height];
            return _pixels;
        }
    }
}
