// Stand-in for UnityEngine.UI.RawImage (Unity UI): a UI element showing a texture (state only).
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture;

        public RawImage()
        {
        }
    }
}
