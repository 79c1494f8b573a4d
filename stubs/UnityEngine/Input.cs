// Stand-in for UnityEngine.Input: state that the host sets (Host.SetKey, SetMouseButton, SetMousePosition, SetTouches).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
        public Vector3 gravity { get; set; } = new Vector3(0f, -1f, 0f);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }

    public static class Input
    {
        internal static Vector3 mousePositionValue;
        internal static Touch[] touchesValue = new Touch[0];
        static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> released = new Dictionary<KeyCode, int>();
        static Gyroscope gyroscope = new Gyroscope();

        internal static void Reset()
        {
            mousePositionValue = Vector3.zero; touchesValue = new Touch[0];
            pressed.Clear(); released.Clear(); gyroscope = new Gyroscope(); acceleration = Vector3.zero;
        }
        // a change the host makes now is seen as "down" or "up" during the next frame
        internal static void SetKey(KeyCode key, bool down)
        {
            if (down) { if (!pressed.ContainsKey(key)) pressed[key] = Time.frameCount + 1; released.Remove(key); }
            else if (pressed.Remove(key)) released[key] = Time.frameCount + 1;
        }
        internal static void SetButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

        public static Vector3 mousePosition { get { return mousePositionValue; } }
        public static Vector3 acceleration { get; internal set; }
        public static Gyroscope gyro { get { return gyroscope; } }
        public static int touchCount { get { return touchesValue.Length; } }
        public static Touch[] touches { get { return (Touch[])touchesValue.Clone(); } }
        public static Touch GetTouch(int index) { return touchesValue[index]; }

        public static bool GetKey(KeyCode key) { return pressed.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return released.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
    }
}
