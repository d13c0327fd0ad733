// Stand-in for UnityEngine.UI.Text (Unity UI): a UI label that keeps its text (nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] string _text = "";

        public Text()
        {
        }

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }
    }
}
