// Stand-in for UnityEngine.Event (Unity engine, immediate-mode GUI): the GUI event being handled; no events arrive here.
namespace UnityEngine
{
    public sealed class Event
    {
        public KeyCode keyCode = KeyCode.None;

        public static Event current
        {
            get { return new Event(); }
        }
    }
}
