// Stand-in for UnityEngine's uGUI core: Canvas, CanvasGroup, RectTransformUtility (screen/rectangle projection through
// a camera, or screen pixels for an overlay canvas), ICanvasRaycastFilter and UIVertex.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
        public Vector4 uv1;

        public static UIVertex simpleVert => new UIVertex { normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f), color = new Color32(255, 255, 255, 255) };
    }

    // A root screen-space canvas drives its own rectangle each frame, as in Unity: an overlay canvas covers the screen
    // in pixels (z = 0); a camera canvas faces its camera at planeDistance and fills its view.
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour, IFrameTicked
    {
        [SerializeField] private RenderMode m_RenderMode;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private float m_ScaleFactor = 1f, m_PlaneDistance = 100f;

        public Canvas() => FrameTicks.Add(this);

        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
        public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = value; }
        public float planeDistance { get => m_PlaneDistance; set => m_PlaneDistance = value; }

        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() is Canvas c && c != null) root = c;
                return root;
            }
        }

        // The camera that UI raycasts project through; none for an overlay canvas (screen pixels are world units).
        internal Camera EventCamera => m_RenderMode == RenderMode.ScreenSpaceOverlay ? null : m_Camera;

        void IFrameTicked.Tick()
        {
            if (!isActiveAndEnabled || m_RenderMode == RenderMode.WorldSpace || !isRootCanvas || !(transform is RectTransform rt)) return;
            float s = m_ScaleFactor > 0f ? m_ScaleFactor : 1f;
            var size = new Vector2(Screen.width, Screen.height);
            rt.sizeDelta = size / s;
            var cam = EventCamera;
            if (cam == null)
            {
                rt.position = new Vector3(size.x * 0.5f, size.y * 0.5f, 0f);
                rt.rotation = Quaternion.identity;
                rt.localScale = new Vector3(s, s, s);
                return;
            }
            var ct = cam.transform;
            float viewHeight = cam.orthographic ? 2f * cam.orthographicSize : 2f * m_PlaneDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
            float perPixel = viewHeight / size.y * s;
            rt.position = ct.position + ct.rotation * new Vector3(0f, 0f, m_PlaneDistance);
            rt.rotation = ct.rotation;
            rt.localScale = new Vector3(perPixel, perPixel, perPixel);
        }

        // Rebuilds the geometry of every changed graphic now (this also happens at the end of each frame).
        public static void ForceUpdateCanvases() => UI.CanvasUpdates.RebuildAll();
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true, m_BlocksRaycasts = true, m_IgnoreParentGroups;

        /// <summary>
        /// Alpha is only stored, and no graphics are drawn, so unlike Unity it fades nothing
        /// beneath the group.
        /// </summary>
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set { if (m_Interactable != value) { m_Interactable = value; Notify(); } } }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set { if (m_BlocksRaycasts != value) { m_BlocksRaycasts = value; Notify(); } } }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set { if (m_IgnoreParentGroups != value) { m_IgnoreParentGroups = value; Notify(); } } }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => m_BlocksRaycasts;

        private void Notify()
        {
            if (gameObject == null) return;
            foreach (var ui in GetComponentsInChildren<UIBehaviour>(true)) ui.CanvasGroupChanged();
        }
    }

    public static class RectTransformUtility
    {
        // An overlay canvas lies in the z = 0 plane in screen pixels, so its ray runs straight into the screen.
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
            => cam != null ? cam.ScreenPointToRay(screenPos) : new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
            => cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y);

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            var ray = ScreenPointToRay(cam, screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out float enter)) return false;
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var p) && rect.rect.Contains(p);
    }
}
