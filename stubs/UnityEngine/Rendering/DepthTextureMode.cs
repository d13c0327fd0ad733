// Stand-in for UnityEngine.DepthTextureMode (Unity engine): which depth textures a camera makes (state only).
namespace UnityEngine
{
    [System.Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }
}
