/*
 * Draws an on-screen IMGUI console: a toggle button (or Tab) shows a text field and ENTER button
 * above a scrolling log. AddLine prepends colored lines. Submitted text is echoed, raised through
 * InputEntered, and kept in a history browsed with the arrow keys. Awake must run before AddLine,
 * since it creates the builder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Ralvevik.BlindUtilities.DebugUtilities;
using UpdateableBehaviour = UnityEngine.MonoBehaviour;

namespace Evdarel.Development
{
    public sealed class GameConsole : UpdateableBehaviour
    {
        private StringBuilder _stringBuilder;
        /// <summary>
        /// The most recent is the first item in the list.
        /// </summary>
        private LinkedList<string> _history;
        /// <summary>
        /// Null means no history entry is selected; ServeInput resets it to null.
        /// </summary>
        private LinkedListNode<string> _historyMarker;

        private bool _showConsole;
        private string _enteredText = string.Empty;
        
        private Rect _toggleRect;
        private Rect _commitRect;
        private Rect _textAreaRect;
        private Rect _scrollAreaRect;
        private Rect _scrollViewportRect;
        private Rect _boxRect;
        private Vector2 _scrollOffset;
        
        private bool _guiInitialized;
        private GUIStyle _buttonStyle;
        private GUIStyle _stealthStyle;
        private GUIStyle _boxStyle;

        private const string ENTRY_FORMAT = "<color=#{0}>{1}</color>\n";
        private const string BUTTON_LABEL = ">_";
        private const string COMMIT = "ENTER";

        public event Action<string> InputEntered;
        public bool Stealth { get; set; }

        private bool _disable;
        /// <summary>
        /// Setting this to true closes the console and hides the toggle button, but Tab still
        /// toggles the console in OnGUI.
        /// </summary>
        public bool Disable
        {
            get => _disable;
            set
            {
                _disable = value;
                if (_disable)
                {
                    _showConsole = false;
                }
            }
        }

        public void AddLine(string text, Color c)
        {
            // ToHtmlStringRGB gives six hex digits, so Color.white yields
            // "<color=#FFFFFF>text</color>\n". Inserting at 0 keeps the newest line at the top.
            _stringBuilder.Insert(0, string.Format(ENTRY_FORMAT, ColorUtility.ToHtmlStringRGB(c), text));
        }

        private void Awake()
        {
            _stringBuilder = new StringBuilder();
            _history = new LinkedList<string>();
            MakeRects();
        }

        [System.Diagnostics.Conditional("BF_DEVELOPMENT")]
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        private void OnGUI()
        {
            if (!_guiInitialized)
            {
                // Styles are built lazily because GUI.skin can only be used inside OnGUI. A
                // 1080-pixel screen gives a scroll area 756 high, so the font size is 756/20 =
                // 37.8, rounded to 38.
                int commonSize = Mathf.RoundToInt(_scrollAreaRect.height / 20);
                _buttonStyle = new GUIStyle(GUI.skin.button)
                {
                    fontSize = commonSize
                };
                _stealthStyle = new GUIStyle();
        
                _boxStyle = new GUIStyle(GUI.skin.box)
                {
                    fontSize = commonSize,
                };
                _guiInitialized = true;
            }

            Event current = Event.current;
            KeyCode code = current.keyCode;
            
            // && binds tighter than ||, so a Tab key-down toggles the console even when Disable is
            // true.
            if (!Disable && GUI.Button(_toggleRect, BUTTON_LABEL, Stealth ? _stealthStyle : _buttonStyle) || current.type == EventType.KeyDown && code == KeyCode.Tab)
            {
                _showConsole = !_showConsole;
            }
            if (!_showConsole) return;

            if (TryUtility(code))
            {
                // Using the event keeps the text field and buttons from also handling the key.
                current.Use();
                return;
            }

            _enteredText = GUI.TextField(_textAreaRect, _enteredText, _boxStyle);
            
            if (GUI.Button(_commitRect, COMMIT, _buttonStyle))
            {
                ServeInput();
            }

            _scrollOffset = GUI.BeginScrollView(_scrollAreaRect, _scrollOffset, _scrollViewportRect);
            GUI.skin.box.alignment = TextAnchor.UpperLeft;
            GUI.Box(_boxRect, _stringBuilder.ToString(), _boxStyle);
            GUI.EndScrollView();
        }

        private bool TryUtility(KeyCode code)
        {
            if (Event.current.type != EventType.KeyDown)
            {
                return false;
            }
            switch (code)
            {
                // When the field is empty, Enter falls through to default and returns false.
                case (KeyCode.KeypadEnter) when _enteredText.Length > 0:
                case (KeyCode.Return) when _enteredText.Length > 0:
                    ServeInput();
                    return true;
                // First is the newest entry and Next is older. With history [c, b, a], Up gives c,
                // b, a, then null with an empty field, and the next Up starts again at c.
                case (KeyCode.UpArrow) when _history.Count > 0:
                    _historyMarker = _historyMarker == null ? _history.First : _historyMarker.Next;
                    _enteredText = _historyMarker?.Value ?? string.Empty;
                    return true;
                case (KeyCode.DownArrow) when _history.Count > 0:
                    // Down starts at the oldest entry and moves toward newer ones.
                    _historyMarker = _historyMarker == null ? _history.Last : _historyMarker.Previous;
                    _enteredText = _historyMarker?.Value ?? string.Empty;
                    return true;
                case (KeyCode.Escape):
                    _enteredText = string.Empty;
                    return true;
                default:
                    return false;
            }
        }

        private void ServeInput()
        {
            AddLine(_enteredText, Color.white);
            InputEntered?.Invoke(_enteredText);
            // An earlier identical entry is removed first, so repeating a command moves it to the
            // front rather than storing it twice. Lines that InputEntered handlers add appear
            // above the echo, since both are prepended.
            _history.Remove(_enteredText);
            _history.AddFirst(_enteredText);
            _historyMarker = null;
            _enteredText = string.Empty;
        }

        private void MakeRects()
        {
            // On a 1920x1080 screen the top row is 324 high: toggle 576 wide, text field 768,
            // ENTER 576. The scroll area fills the remaining 756, with a 1824x7560 content area.
            // These sizes are computed only once, in Awake.
            float height = Screen.height * 0.3f;
            float width = Screen.width * 0.3f;
            float screenWidth = Screen.width;
            float screenHeightNoToggle = Screen.height - height;
        
            _toggleRect = new Rect(0, 0, width, height);
            _textAreaRect = new Rect(width, 0, screenWidth - width * 2, height);
            _commitRect = new Rect(screenWidth - width, 0, width, height);
            _scrollAreaRect = new Rect(0, height, screenWidth, screenHeightNoToggle);

            _scrollViewportRect = new Rect(0, 0, screenWidth * 0.95f, screenHeightNoToggle * 10f);
            _boxRect = new Rect(_scrollViewportRect);
        }
    }
}
