// Stand-in for UnityEngine's immediate-mode GUI (used by the developer console only): GUI, GUIStyle, GUISkin, Event.
// Nothing is drawn, but the frame's box keeps its text; each frame's input (a key press, the left mouse button,
// Input.inputString) is its one event.
using System;
using System.Text;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7, Used = 12 }

    public sealed class Event
    {
        private static Event _current;

        static Event() => EngineLoop.FrameStarted += () => _current = null;

        // This frame's event, made from the engine's input on first use in the frame.
        public static Event current => _current ??= FromInput();

        public EventType type { get; set; } = EventType.Repaint;
        public KeyCode keyCode { get; set; }
        // Top-left origin, y down (Input.mousePosition's y points up).
        public Vector2 mousePosition { get; set; }
        public void Use() => type = EventType.Used;

        // A key pressed this frame (not a mouse button), else the left mouse button released or pressed.
        private static Event FromInput()
        {
            var e = new Event { mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
            if (Input.anyKeyDown)
                foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
                    if (k < KeyCode.Mouse0 && Input.GetKeyDown(k))
                    {
                        e.type = EventType.KeyDown;
                        e.keyCode = k;
                        return e;
                    }
            e.type = Input.GetMouseButtonUp(0) ? EventType.MouseUp : Input.GetMouseButtonDown(0) ? EventType.MouseDown : EventType.Repaint;
            return e;
        }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            alignment = other.alignment;
        }

        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle { alignment = TextAnchor.MiddleCenter };
    }

    public static class GUI
    {
        private static GUISkin _skin;

        static GUI() => EngineLoop.FrameStarted += () => BoxText = null;

        // The text of the box drawn this frame (none: null).
        public static string BoxText { get; private set; }

        public static GUISkin skin { get => _skin ??= ScriptableObject.CreateInstance<GUISkin>(); set => _skin = value; }

        // Clicked when the left mouse button is released over it; the click is used up.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            var e = Event.current;
            if (e.type != EventType.MouseUp || !position.Contains(e.mousePosition)) return false;
            e.Use();
            return true;
        }

        // The only field, so it has the keyboard: this frame's typed characters go in (a backspace deletes one).
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            var sb = new StringBuilder(text ?? "");
            foreach (var c in Input.inputString)
                if (c == '\b') { if (sb.Length > 0) sb.Length--; }
                else if (c != '\n' && c != '\r') sb.Append(c);
            return sb.ToString();
        }

        public static void Box(Rect position, string text, GUIStyle style) => BoxText = text;
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
    }
}
