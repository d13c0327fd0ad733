// Stand-in for UnityEngine.TransparencySortMode (Unity engine): how a camera orders transparent objects (state only).
namespace UnityEngine
{
    public enum TransparencySortMode
    {
        Default = 0,
        Perspective = 1,
        Orthographic = 2,
        CustomAxis = 3
    }
}
