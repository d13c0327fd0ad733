// Stand-in for UnityEngine.UI.Graphic (Unity UI): a UI element's colour and cross-fades (nothing is drawn).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color _color = new Color(1f, 1f, 1f, 1f);

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        // Unity fades the element's canvas-renderer alpha (not its colour) over the duration; nothing is drawn here.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }
}
