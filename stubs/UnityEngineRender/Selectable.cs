// Stand-in for UnityEngine.UI's controls: Selectable (interactable, canvas-group gating, pointer and selection
// states, DoStateTransition), ColorBlock, Button (onClick), Toggle and ToggleGroup, Slider and ScrollRect.
// The visual side of a transition (colour tint, sprite swap) is not drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] private Color m_NormalColor, m_HighlightedColor, m_PressedColor, m_SelectedColor, m_DisabledColor;
        [SerializeField] private float m_ColorMultiplier, m_FadeDuration;

        public Color normalColor { get => m_NormalColor; set => m_NormalColor = value; }
        public Color highlightedColor { get => m_HighlightedColor; set => m_HighlightedColor = value; }
        public Color pressedColor { get => m_PressedColor; set => m_PressedColor = value; }
        public Color selectedColor { get => m_SelectedColor; set => m_SelectedColor = value; }
        public Color disabledColor { get => m_DisabledColor; set => m_DisabledColor = value; }
        public float colorMultiplier { get => m_ColorMultiplier; set => m_ColorMultiplier = value; }
        public float fadeDuration { get => m_FadeDuration; set => m_FadeDuration = value; }

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            m_NormalColor = Color.white,
            m_HighlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            m_PressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
            m_SelectedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            m_DisabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
            m_ColorMultiplier = 1f,
            m_FadeDuration = 0.1f
        };
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] private Graphic m_TargetGraphic;
        private bool _pointerInside, _pointerDown, _hasSelection;

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
                EvaluateAndTransition(false);
            }
        }

        /// <summary>
        /// Unlike Unity, whose transition and targetGraphic setters re-apply the current state on a
        /// change, both setters here only store the value.
        /// </summary>
        public Transition transition { get => m_Transition; set => m_Transition = value; }
        public ColorBlock colors { get => m_Colors; set { m_Colors = value; EvaluateAndTransition(true); } }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }

        // Interactable, and no enclosing canvas group (up to one that ignores its parents) forbids it.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (_pointerDown) return SelectionState.Pressed;
                if (_hasSelection) return SelectionState.Selected;
                return _pointerInside ? SelectionState.Highlighted : SelectionState.Normal;
            }
        }

        protected bool IsPressed() => IsActive() && _pointerDown;
        protected bool IsHighlighted() => IsActive() && _pointerInside && !_pointerDown;

        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) _hasSelection = true;
            EvaluateAndTransition(true);
        }

        protected override void OnDisable()
        {
            _pointerInside = _pointerDown = _hasSelection = false;
            DoStateTransition(SelectionState.Normal, true);
            base.OnDisable();
        }

        protected override void OnCanvasGroupChanged() => EvaluateAndTransition(true);

        private void EvaluateAndTransition(bool instant)
        {
            if (IsActive()) DoStateTransition(currentSelectionState, instant);
        }

        // The visual change (tint, sprite, animation trigger) is drawing only; subclasses observe the state here.
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        public virtual void Select()
        {
            if (EventSystem.current != null && !EventSystem.current.alreadySelecting) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            // No navigation mode is checked here: a left press always selects an interactable
            // control, whereas Unity skips the selection when its navigation mode is None.
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            _pointerDown = true;
            EvaluateAndTransition(false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            _pointerDown = false;
            EvaluateAndTransition(false);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            _pointerInside = true;
            EvaluateAndTransition(false);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            _pointerInside = false;
            EvaluateAndTransition(false);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            _hasSelection = true;
            EvaluateAndTransition(false);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            _hasSelection = false;
            EvaluateAndTransition(false);
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        private void Press()
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) Press();
        }

        /// <summary>
        /// Submit only invokes onClick in this stub; Unity's Button also shows the pressed state
        /// briefly and fades back after a submit.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        private ToggleGroup _registeredIn;
        /// <summary>
        /// Stored only in this stub: Unity's Toggle fades this graphic in or out when isOn changes,
        /// but nothing here reads it.
        /// </summary>
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group = value; SetToggleGroup(value); }
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null);
            base.OnDisable();
        }

        private void SetToggleGroup(ToggleGroup newGroup)
        {
            if (_registeredIn != null) _registeredIn.Unregister(this);
            _registeredIn = null;
            if (newGroup == null || !IsActive()) return;
            newGroup.Register(this);
            _registeredIn = newGroup;
            if (m_IsOn) newGroup.NotifyToggleOn(this, true);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            // In a group that may not be empty, the last toggle that is on stays on.
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || !m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        private void InternalToggle()
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();
    }

    /// <summary>
    /// This stub never switches a toggle on by itself; Unity's ToggleGroup, when switching off is
    /// not allowed and none is on, turns its first toggle on as it starts.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> _toggles = new List<Toggle>();
        [SerializeField] private bool m_AllowSwitchOff;

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        internal void Register(Toggle t)
        {
            if (!_toggles.Contains(t)) _toggles.Add(t);
        }

        internal void Unregister(Toggle t) => _toggles.Remove(t);

        /// <summary>
        /// No membership check here: Unity throws an ArgumentException when the toggle is not part
        /// of the group, while this stub just turns the others off.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in _toggles.ToArray())
                if (t != toggle)
                {
                    if (sendCallback) t.isOn = false;
                    else t.SetIsOnWithoutNotify(false);
                }
        }

        public bool AnyTogglesOn() => _toggles.Exists(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => _toggles.FindAll(t => t.isOn);

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (var t in _toggles.ToArray())
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            m_AllowSwitchOff = old;
        }
    }

    /// <summary>
    /// No drag, click or move handling: in this stub the value changes only through the setters,
    /// while Unity's Slider also follows the pointer and navigation keys.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, true); } }
        public float value { get => m_Value; set => Set(value, true); }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public float normalizedValue
        {
            get => Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value);
            set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
        }

        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool sendCallback)
        {
            // Bounds are ordered with Min and Max here, so a minValue above maxValue still clamps
            // between them; Unity's Slider clamps with minValue and maxValue as given.
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }
    }

    // The scroll position is kept as a normalized value; like Unity, a change is reported once, in LateUpdate.
    // No dragging or inertia is simulated.
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content, m_Viewport;
        [SerializeField] private bool m_Horizontal = true, m_Vertical = true, m_Inertia = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [SerializeField] private Vector2 m_NormalizedPosition = Vector2.one;
        private Vector2 _reported = Vector2.one;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public bool inertia { get => m_Inertia; set => m_Inertia = value; }
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        /// <summary>
        /// Only the stored value changes here; Unity's setter moves the content to the new
        /// position, and its getter is computed from the content and viewport bounds.
        /// </summary>
        public Vector2 normalizedPosition { get => m_NormalizedPosition; set => m_NormalizedPosition = value; }

        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set => m_NormalizedPosition = new Vector2(value, m_NormalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => m_NormalizedPosition = new Vector2(m_NormalizedPosition.x, value);
        }

        public void StopMovement() => velocity = Vector2.zero;

        protected virtual void LateUpdate()
        {
            if (m_NormalizedPosition == _reported) return;
            m_OnValueChanged.Invoke(m_NormalizedPosition);
            _reported = m_NormalizedPosition;
        }
    }
}
