// Stand-in for UnityEngine.GUIContent (Unity engine, immediate-mode GUI): a label's text and tooltip.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent()
        {
            text = "";
            tooltip = "";
        }

        public GUIContent(string text)
        {
            this.text = text;
            tooltip = "";
        }

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }
    }
}
