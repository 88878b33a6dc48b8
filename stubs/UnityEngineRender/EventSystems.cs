// Stand-in for UnityEngine.EventSystems: UIBehaviour, the handler interfaces, event data, RaycastResult, EventSystem
// (selection, the UI raycast over every active canvas's graphics), the input modules (pointer data per mouse button
// and touch, press/release/click and enter/exit from UnityEngine.Input each frame) and ExecuteEvents, with the
// host's ExecuteEvents.Click.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnCanvasGroupChanged() { }

        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => this == null;
        internal void CanvasGroupChanged() => OnCanvasGroupChanged();
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual void Reset() => m_Used = false;
        public virtual void Use() => m_Used = true;
        public virtual bool used => m_Used;
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem) { _eventSystem = eventSystem; }

        public BaseInputModule currentInputModule => _eventSystem != null ? _eventSystem.currentInputModule : null;

        public GameObject selectedObject
        {
            get => _eventSystem != null ? _eventSystem.currentSelectedGameObject : null;
            set => _eventSystem?.SetSelectedGameObject(value, this);
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public Camera enterEventCamera => pointerCurrentRaycast.eventCamera;
        public Camera pressEventCamera => pointerPressRaycast.eventCamera;
        public bool IsPointerMoving() => delta.sqrMagnitude > 0f;
    }

    /// <summary>
    /// Unity's result carries the raycaster module that supplies its event camera, and its isValid
    /// also needs that module. This stub has no module, so it keeps the camera on the result and
    /// isValid checks only the object.
    /// </summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
        public int index;
        public int depth;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
        internal Camera eventCamera;

        public bool isValid => gameObject != null;
        public void Clear() => this = default;
        public override string ToString() => $"Name: {gameObject}, distance: {distance}, depth: {depth}";
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();
        [SerializeField] private GameObject m_FirstSelected;
        [SerializeField] private bool m_sendNavigationEvents = true;
        [SerializeField] private int m_DragThreshold = 10;
        private GameObject _selected;
        private BaseInputModule _module;
        private bool _selecting;

        public static EventSystem current
        {
            get
            {
                _systems.RemoveAll(s => s == null);
                return _systems.Count > 0 ? _systems[0] : null;
            }
            set
            {
                if (_systems.Remove(value)) _systems.Insert(0, value);
            }
        }

        /// <summary>
        /// This is only stored. Unlike Unity's StandaloneInputModule, no module here selects it on
        /// activation. No navigation or submit events are sent, and no drag events start, so
        /// sendNavigationEvents and pixelDragThreshold change nothing.
        /// </summary>
        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public bool sendNavigationEvents { get => m_sendNavigationEvents; set => m_sendNavigationEvents = value; }
        public int pixelDragThreshold { get => m_DragThreshold; set => m_DragThreshold = value; }
        public GameObject currentSelectedGameObject => _selected;
        public bool alreadySelecting => _selecting;
        /// <summary>
        /// This is always true, while Unity reports whether the application has focus.
        /// </summary>
        public bool isFocused => true;

        public BaseInputModule currentInputModule
        {
            get
            {
                if (_module == null) UpdateModules();
                return _module;
            }
        }

        // The first active, supported input module on this object is the one in use.
        public void UpdateModules()
        {
            BaseInputModule found = null;
            foreach (var m in GetComponents<BaseInputModule>())
                if (m.IsActive() && m.IsModuleSupported()) { found = m; break; }
            if (found == _module) return;
            if (_module != null) _module.DeactivateModule();
            _module = found;
            if (_module != null) _module.ActivateModule();
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (_selecting)
            {
                Debug.LogError($"Attempting to select {selected} while already selecting an object.");
                return;
            }
            _selecting = true;
            try
            {
                if (selected == _selected) return;
                ExecuteEvents.Execute(_selected, pointer, ExecuteEvents.deselectHandler);
                _selected = selected;
                ExecuteEvents.Execute(_selected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                _selecting = false;
            }
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(PointerInputModule.kMouseLeftId);
        public bool IsPointerOverGameObject(int pointerId) => currentInputModule != null && currentInputModule.IsPointerOverGameObject(pointerId);

        // Every raycast-target graphic under the point, on every active root canvas; topmost first: overlay canvases
        // before camera ones, then higher sorting order, then later in the hierarchy (drawn later), then nearer.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Unity gathers results from raycaster components such as a GraphicRaycaster on each
            // canvas, but here no raycaster is needed. Graphics inside nested canvases are counted
            // under their root canvas and take its sorting order, so a nested canvas's
            // overrideSorting does not change the order.
            raycastResults.Clear();
            var hits = new List<(RaycastResult hit, bool overlay)>();
            foreach (var canvas in FindObjectsOfType<Canvas>())
            {
                if (!canvas.isActiveAndEnabled || !canvas.isRootCanvas) continue;
                var cam = canvas.EventCamera;
                int depth = 0;
                foreach (var g in canvas.GetComponentsInChildren<Graphic>())
                {
                    depth++;
                    if (!g.raycastTarget || !g.Raycast(eventData.position, cam)) continue;
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(g.rectTransform, eventData.position, cam, out var world);
                    float distance = cam != null ? Vector3.Dot(world - cam.transform.position, cam.transform.forward) : 0f;
                    if (distance < 0f) continue;
                    hits.Add((new RaycastResult
                    {
                        gameObject = g.gameObject, depth = depth, sortingOrder = canvas.sortingOrder, distance = distance,
                        worldPosition = world, screenPosition = eventData.position, eventCamera = cam
                    }, cam == null));
                }
            }
            hits.Sort((a, b) =>
            {
                if (a.overlay != b.overlay) return a.overlay ? -1 : 1;
                if (a.hit.sortingOrder != b.hit.sortingOrder) return b.hit.sortingOrder.CompareTo(a.hit.sortingOrder);
                if (a.hit.depth != b.hit.depth) return b.hit.depth.CompareTo(a.hit.depth);
                return a.hit.distance.CompareTo(b.hit.distance);
            });
            for (int i = 0; i < hits.Count; i++)
            {
                var r = hits[i].hit;
                r.index = i;
                raycastResults.Add(r);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _systems.Add(this);
        }

        protected override void OnDisable()
        {
            if (_module != null) _module.DeactivateModule();
            _module = null;
            _systems.Remove(this);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            if (current != this) return;
            UpdateModules();
            if (_module != null) _module.Process();
        }
    }

    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();
        private EventSystem _eventSystem;

        protected EventSystem eventSystem => _eventSystem != null ? _eventSystem : _eventSystem = GetComponent<EventSystem>();

        public abstract void Process();
        public virtual bool IsModuleSupported() => true;
        public virtual bool IsPointerOverGameObject(int pointerId) => false;
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }

        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            foreach (var r in candidates)
                if (r.gameObject != null) return r;
            return default;
        }

        // Exit is sent from the old target up to the first ancestor both share, enter from there down to the new one.
        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            var old = currentPointerData.pointerEnter;
            if (old == newEnterTarget && newEnterTarget != null) return;
            var common = CommonRoot(old, newEnterTarget);
            for (var t = old != null ? old.transform : null; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerExitHandler);
                currentPointerData.hovered.Remove(t.gameObject);
            }
            currentPointerData.pointerEnter = newEnterTarget;
            for (var t = newEnterTarget != null ? newEnterTarget.transform : null; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, currentPointerData, ExecuteEvents.pointerEnterHandler);
                currentPointerData.hovered.Add(t.gameObject);
            }
        }

        private static Transform CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null) return null;
            for (var t = a.transform; t != null; t = t.parent)
                for (var u = b.transform; u != null; u = u.parent)
                    if (t == u) return t;
            return null;
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        public const int kMouseRightId = -2;
        public const int kMouseMiddleId = -3;
        public const int kFakeTouchesId = -4;

        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        // True when the data had to be made.
        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (m_PointerData.TryGetValue(id, out data) || !create) return false;
            data = new PointerEventData(eventSystem) { pointerId = id };
            m_PointerData.Add(id, data);
            return true;
        }

        protected void RemovePointerData(PointerEventData data) => m_PointerData.Remove(data.pointerId);

        protected PointerEventData GetLastPointerEventData(int id)
        {
            GetPointerData(id, out var data, false);
            return data;
        }

        private void Raycast(PointerEventData data)
        {
            if (eventSystem != null) eventSystem.RaycastAll(data, m_RaycastResultCache);
            data.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
            m_RaycastResultCache.Clear();
        }

        protected PointerEventData GetTouchPointerEventData(Touch input, out bool pressed, out bool released)
        {
            bool created = GetPointerData(input.fingerId, out var data, true);
            data.Reset();
            pressed = created || input.phase == TouchPhase.Began;
            released = input.phase == TouchPhase.Canceled || input.phase == TouchPhase.Ended;
            if (created) data.position = input.position;
            data.delta = pressed ? Vector2.zero : input.position - data.position;
            data.position = input.position;
            data.button = PointerEventData.InputButton.Left;
            Raycast(data);
            return data;
        }

        protected virtual PointerEventData GetMousePointerEventData()
        {
            bool created = GetPointerData(kMouseLeftId, out var data, true);
            data.Reset();
            Vector2 pos = Input.mousePosition;
            data.delta = created ? Vector2.zero : pos - data.position;
            data.position = pos;
            data.scrollDelta = Input.mouseScrollDelta;
            data.button = PointerEventData.InputButton.Left;
            Raycast(data);
            return data;
        }

        public override bool IsPointerOverGameObject(int pointerId)
        {
            var data = GetLastPointerEventData(pointerId);
            return data != null && data.pointerEnter != null;
        }

        // A press goes to the first pointer-down handler up the hierarchy (else the click handler); the release
        // clicks when it ends over the same click handler.
        protected void ProcessPress(PointerEventData data, bool pressed, bool released)
        {
            // Unlike Unity, only pointer down, up and click are sent. No drag events start however
            // far the pointer moves, the scroll delta is never delivered to scroll handlers, and
            // clickCount stays 1 instead of counting quick repeated clicks.
            var current = data.pointerCurrentRaycast.gameObject;
            if (pressed)
            {
                data.eligibleForClick = true;
                data.delta = Vector2.zero;
                data.dragging = false;
                data.pressPosition = data.position;
                data.pointerPressRaycast = data.pointerCurrentRaycast;
                if (eventSystem != null && ExecuteEvents.GetEventHandler<ISelectHandler>(current) != eventSystem.currentSelectedGameObject)
                    eventSystem.SetSelectedGameObject(null, data);
                var handler = ExecuteEvents.ExecuteHierarchy(current, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(current);
                data.clickCount = 1;
                data.clickTime = Time.unscaledTime;
                data.pointerPress = handler;
                data.rawPointerPress = current;
            }
            if (released)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(current);
                if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
            }
        }
    }

    // Touches when there are any, else the left mouse button, read from UnityEngine.Input each frame.
    public class StandaloneInputModule : PointerInputModule
    {
        /// <summary>
        /// Only mouse button 0 is processed here. Unity's module also handles the right and middle
        /// buttons and sends move, submit and cancel events from its input axes.
        /// </summary>
        public override void Process()
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    var data = GetTouchPointerEventData(Input.GetTouch(i), out bool pressed, out bool released);
                    if (pressed) HandlePointerExitAndEnter(data, data.pointerCurrentRaycast.gameObject);
                    ProcessPress(data, pressed, released);
                    if (released)
                    {
                        HandlePointerExitAndEnter(data, null);
                        RemovePointerData(data);
                    }
                    else HandlePointerExitAndEnter(data, data.pointerCurrentRaycast.gameObject);
                }
                return;
            }
            if (!Input.mousePresent) return;
            var mouse = GetMousePointerEventData();
            HandlePointerExitAndEnter(mouse, mouse.pointerCurrentRaycast.gameObject);
            ProcessPress(mouse, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
            => data as T ?? throw new ArgumentException($"Invalid type: {data?.GetType()} passed to event expecting {typeof(T)}");

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IScrollHandler> scrollHandler { get; } = (h, d) => h.OnScroll(ValidateEventData<PointerEventData>(d));
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);

        private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            return list;
        }

        // Calls the handler on every enabled component of target that implements T; true when there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }

        // Not in Unity's API: the host's click on a named object. A left press, release and click as the input module
        // would deliver them over target: the click goes to the nearest IPointerClickHandler object up from target,
        // so a Button raises onClick (when active and interactable), a Toggle flips, and every other click handler
        // there runs. Refused (false) when target is inactive, a canvas group above it blocks raycasts, or nothing
        // handles clicks.
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            for (var t = target.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.blocksRaycasts) return false;
                if (g.ignoreParentGroups) break;
            }
            var clickHandler = GetEventHandler<IPointerClickHandler>(target);
            if (clickHandler == null) return false;

            var canvas = target.GetComponentInParent<Canvas>();
            var cam = canvas != null ? canvas.EventCamera : null;
            var rt = target.transform as RectTransform;
            var world = rt != null ? rt.TransformPoint(rt.rect.center) : target.transform.position;
            var data = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                position = RectTransformUtility.WorldToScreenPoint(cam, world),
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.unscaledTime,
                rawPointerPress = target,
                pointerEnter = target
            };
            data.pressPosition = data.position;
            data.pointerCurrentRaycast = data.pointerPressRaycast = new RaycastResult { gameObject = target, screenPosition = data.position, worldPosition = world, eventCamera = cam };
            data.pointerPress = ExecuteHierarchy(target, data, pointerDownHandler) ?? clickHandler;
            Execute(data.pointerPress, data, pointerUpHandler);
            return Execute(clickHandler, data, pointerClickHandler);
        }
    }
}
