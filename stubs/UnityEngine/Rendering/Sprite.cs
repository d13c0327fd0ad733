// Stand-in for UnityEngine.Sprite (Unity engine): a named image placeholder (nothing is drawn).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }
    }
}
