// Stand-in for the Unity engine (not Unity's code): keyboard and touch input that the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Alpha0, Q, Z, LeftShift }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static Touch[] _touches = new Touch[0];

        // Host: a key pressed is down for the next step only and held until released.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && _held.Add(key)) _down.Add(key);
            if (!pressed) _held.Remove(key);
        }

        // Host: the touches on the screen now.
        public static void SetTouches(params Touch[] touches) { _touches = touches; }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static int touchCount { get { return _touches.Length; } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        internal static void EndFrame() { _down.Clear(); }

        internal static void Clear()
        {
            _held.Clear();
            _down.Clear();
            _touches = new Touch[0];
        }
    }
}
