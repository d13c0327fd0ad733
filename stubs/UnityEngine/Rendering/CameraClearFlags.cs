// Stand-in for UnityEngine.CameraClearFlags (Unity engine): what a camera clears its target to.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }
}
