// Stand-in for UnityEngine.GUILayoutOption (Unity engine, immediate-mode GUI): a layout hint (ignored: nothing is laid out).
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }
}
