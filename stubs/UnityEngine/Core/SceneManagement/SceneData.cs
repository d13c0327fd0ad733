// Stand-in machinery (no Unity counterpart): what the stand-in knows about one loaded (or once loaded) scene.
namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal int handle;
        internal string name;
        internal int buildIndex;
        internal bool isLoaded;
    }
}
