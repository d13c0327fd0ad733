// Stand-in for UnityEngine.Texture (Unity engine): a texture's size and sampling settings.
namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] internal int _width;
        [SerializeField] internal int _height;

        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;

        internal Texture()
        {
        }

        public int width
        {
            get { return _width; }
        }

        public int height
        {
            get { return _height; }
        }
    }
}
