// Stand-in for UnityEngine's Input, KeyCode and Touch: state fed by the host between frames (PressKey, ReleaseKey,
// AddTouch, SetMouseButton, mousePosition, ScrollMouse); "down"/"up" edges, touches and scroll last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270,
        KeypadEnter = 271, KeypadEquals = 272, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305,
        LeftControl = 306, RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310,
        LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317,
        Break = 318, Menu = 319, Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum TouchType { Direct, Indirect, Stylus }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public TouchType type { get; set; }
        public float radius { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static readonly List<Touch> _touches = new List<Touch>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static Vector3 _mousePosition, _lastMousePosition;

        public static Vector3 mousePosition { get => _mousePosition; set => _mousePosition = value; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool mousePresent { get; set; } = true;
        public static bool touchSupported { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static string inputString { get; set; } = "";
        public static bool anyKey => _held.Count > 0;
        public static bool anyKeyDown => _down.Count > 0;
        public static int touchCount => _touches.Count;
        public static Touch[] touches => _touches.ToArray();
        public static Touch GetTouch(int index) => _touches[index];

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetButton(string name) => GetAxisRaw(name) != 0f;

        // Unity's default axes, unsmoothed; SetAxis overrides any of them.
        public static float GetAxis(string name) => GetAxisRaw(name);

        public static float GetAxisRaw(string name)
        {
            if (_axes.TryGetValue(name, out var v)) return v;
            switch (name)
            {
                // Only the arrow and WASD keys feed this axis here; Unity's default Input Manager
                // also maps a joystick axis to Horizontal and Vertical.
                case "Horizontal": return Dir(KeyCode.RightArrow, KeyCode.D) - Dir(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Dir(KeyCode.UpArrow, KeyCode.W) - Dir(KeyCode.DownArrow, KeyCode.S);
                case "Mouse ScrollWheel": return mouseScrollDelta.y * 0.1f;
                case "Mouse X": return (_mousePosition.x - _lastMousePosition.x) * 0.1f;
                case "Mouse Y": return (_mousePosition.y - _lastMousePosition.y) * 0.1f;
                // An axis name that is not set up gives 0 here, unlike Unity, which throws an
                // ArgumentException.
                default: return 0f;
            }
        }

        private static float Dir(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        public static void PressKey(KeyCode key)
        {
            if (_held.Add(key)) _down.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            if (_held.Remove(key)) _up.Add(key);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed) PressKey(KeyCode.Mouse0 + button);
            else ReleaseKey(KeyCode.Mouse0 + button);
        }

        public static void ScrollMouse(float delta) => mouseScrollDelta = new Vector2(0f, delta);
        public static void AddTouch(Touch touch) => _touches.Add(touch);
        public static void SetAxis(string name, float value) => _axes[name] = value;
        public static void ClearAxis(string name) => _axes.Remove(name);

        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
            _touches.Clear();
            mouseScrollDelta = Vector2.zero;
            inputString = "";
            _lastMousePosition = _mousePosition;
        }

        internal static void Reset()
        {
            EndFrame();
            _held.Clear();
            _axes.Clear();
            _mousePosition = _lastMousePosition = Vector3.zero;
        }
    }
}
