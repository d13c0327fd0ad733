// Stand-in for UnityEngine.GUIText (Unity engine, removed in 2019.1): screen text that keeps its text (nothing is drawn).
namespace UnityEngine
{
    public sealed class GUIText : Behaviour
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f, 1f);

        public GUIText()
        {
        }
    }
}
