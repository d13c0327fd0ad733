// Stand-in for UnityEngine.TextureWrapMode (Unity engine): how texture coordinates outside the texture are read.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }
}
