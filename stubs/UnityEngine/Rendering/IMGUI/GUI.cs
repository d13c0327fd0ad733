// Stand-in for UnityEngine.GUI (Unity engine, immediate-mode GUI): draws nothing and reports no clicks.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color backgroundColor = new Color(1f, 1f, 1f, 1f);
        public static Color contentColor = new Color(1f, 1f, 1f, 1f);

        public static void Box(Rect position, string text)
        {
        }

        public static string TextField(Rect position, string text)
        {
            return text;
        }

        public static void SetNextControlName(string name)
        {
        }

        public static void FocusControl(string name)
        {
        }

        public static void DragWindow(Rect position)
        {
        }
    }
}
