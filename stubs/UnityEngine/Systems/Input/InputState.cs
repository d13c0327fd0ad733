// Stand-in only (no Unity counterpart): lets the host program and tests set what UnityEngine.Input reports.
namespace UnityEngine.StandIn
{
    public static class InputState
    {
        public static void SetMousePosition(Vector3 position)
        {
            Input.SetMousePosition(position);
        }

        // Button 0 = left, 1 = right, 2 = middle. GetMouseButtonDown is true until the end of the current frame.
        public static void PressMouseButton(int button)
        {
            Input.Press(Input.MouseKey(button));
        }

        public static void ReleaseMouseButton(int button)
        {
            Input.Release(Input.MouseKey(button));
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.Release(key);
        }

        public static void SetAcceleration(Vector3 value)
        {
            Input.SetAcceleration(value);
        }
    }
}
