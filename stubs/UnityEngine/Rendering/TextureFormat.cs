// Stand-in for UnityEngine.TextureFormat (Unity engine): the pixel layouts the stand-in Texture2D reads and writes.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        BGRA32 = 14
    }
}
