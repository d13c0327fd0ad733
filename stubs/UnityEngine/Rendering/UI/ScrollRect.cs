// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): a scroll view; rebuilding its layout does nothing here.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public ScrollRect()
        {
        }

        public virtual void Rebuild(CanvasUpdate executing)
        {
        }
    }
}
