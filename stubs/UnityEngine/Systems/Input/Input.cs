// Stand-in for UnityEngine.Input (Unity engine): state set by the host or a test through UnityEngine.StandIn.InputState.
// Down/Up flags last from the press/release until the end of that frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static Vector3 _mousePosition;
        private static Vector3 _acceleration;
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return _mousePosition; }
        }

        public static Vector3 acceleration
        {
            get { return _acceleration; }
        }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(MouseKey(button)); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(MouseKey(button)); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(MouseKey(button)); }

        internal static void SetMousePosition(Vector3 position)
        {
            _mousePosition = position;
        }

        internal static void SetAcceleration(Vector3 value)
        {
            _acceleration = value;
        }

        internal static void Press(KeyCode key)
        {
            if (_held.Add(key))
            {
                _down.Add(key);
            }
        }

        internal static void Release(KeyCode key)
        {
            if (_held.Remove(key))
            {
                _up.Add(key);
            }
        }

        internal static KeyCode MouseKey(int button)
        {
            return (KeyCode)((int)KeyCode.Mouse0 + button);
        }

        internal static void StandInEndFrame()
        {
            _down.Clear();
            _up.Clear();
        }

        internal static void StandInReset()
        {
            _held.Clear();
            _down.Clear();
            _up.Clear();
            _mousePosition = Vector3.zero;
            _acceleration = Vector3.zero;
        }
    }
}
