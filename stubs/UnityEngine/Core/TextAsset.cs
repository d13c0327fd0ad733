// Stand-in for UnityEngine.TextAsset (Unity engine): a text file's contents (Resources.Load reads them from the build
// output's Resources folder).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        [SerializeField] string textValue;
        [SerializeField] byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            textValue = text ?? "";
            data = Encoding.UTF8.GetBytes(textValue);
        }

        internal TextAsset(string text, byte[] bytes)
        {
            textValue = text;
            data = bytes;
        }

        public string text
        {
            get { return textValue; }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
