// Stand-in for UnityEngine.UI.Image (Unity UI): a UI sprite image (state only).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Image()
        {
        }
    }
}
