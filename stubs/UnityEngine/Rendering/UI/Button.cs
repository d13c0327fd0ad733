// Stand-in for UnityEngine.UI.Button (Unity UI): a button whose onClick is a real UnityEvent (invoke it to click).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public Button()
        {
        }

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }
    }
}
