// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform with a UI rectangle size.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 size;

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }
    }
}
