// Stand-in for UnityEngine.GUILayout (Unity engine, immediate-mode GUI): draws nothing and reports no clicks.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            return false;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options)
        {
            return value;
        }

        // The window's function is not run: nothing is laid out, so the window keeps its rectangle.
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            return screenRect;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption();
        }
    }
}
