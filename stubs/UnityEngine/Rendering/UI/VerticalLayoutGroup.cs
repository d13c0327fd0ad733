// Stand-in for UnityEngine.UI.VerticalLayoutGroup (Unity UI): keeps its padding and spacing (nothing is laid out).
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : MonoBehaviour
    {
        [SerializeField] RectOffset _padding = new RectOffset();
        [SerializeField] float _spacing;

        public VerticalLayoutGroup()
        {
        }

        public RectOffset padding
        {
            get { return _padding; }
            set { _padding = value; }
        }

        public float spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }
    }
}
