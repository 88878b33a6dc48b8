// Stand-in for UnityEngine.UI's graphics: Graphic (colour, dirty marking, geometry rebuilt at the end of the frame
// through OnPopulateMesh and the IMeshModifier components, raycast filters), MaskableGraphic, Image, RawImage,
// VertexHelper, BaseMeshEffect, CanvasScaler, the layout groups and LayoutRebuilder (plain data: no layout pass).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // The graphics whose geometry changed; rebuilt before the frame would be drawn.
    internal static class CanvasUpdates
    {
        private static readonly List<Graphic> _dirty = new List<Graphic>();

        static CanvasUpdates() => EngineLoop.FrameEnded += RebuildAll;

        public static void MarkDirty(Graphic g)
        {
            if (!_dirty.Contains(g)) _dirty.Add(g);
        }

        public static void RebuildAll()
        {
            var list = _dirty.ToArray();
            _dirty.Clear();
            foreach (var g in list)
            {
                if (g == null || !g.IsActive()) continue;
                try { g.Rebuild(); }
                catch (Exception e) { Debug.LogException(e, g); }
            }
        }
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] protected Material m_Material;
        private Mesh _mesh;

        public virtual Color color
        {
            get => m_Color;
            set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
        }

        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public virtual Material material { get => m_Material; set { m_Material = value; SetMaterialDirty(); } }
        /// <summary>
        /// Always null here, whereas Unity's Graphic returns its built-in white texture.
        /// </summary>
        public virtual Texture mainTexture => null;

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetVerticesDirty() => CanvasUpdates.MarkDirty(this);
        /// <summary>
        /// Empty here, whereas Unity registers the graphic for a material update.
        /// </summary>
        public virtual void SetMaterialDirty() { }
        /// <summary>
        /// Empty here, whereas Unity marks the graphic's layout for a rebuild.
        /// </summary>
        public virtual void SetLayoutDirty() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        internal void Rebuild() => UpdateGeometry();

        protected virtual void UpdateGeometry()
        {
            using var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var modifier in GetComponents<IMeshModifier>()) modifier.ModifyMesh(vh);
            // The mesh is kept in a field and never handed to a renderer, whereas Unity passes the
            // rebuilt mesh to the graphic's CanvasRenderer.
            vh.FillMesh(_mesh ??= new Mesh());
        }

        // A quad over the rectangle: bottom-left, top-left, top-right, bottom-right.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = rectTransform != null ? rectTransform.rect : default;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector4(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector4(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector4(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector4(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // The point must fall on this rectangle and pass every raycast filter from here to the root, where a canvas
        // group that blocks no raycasts refuses it (up to one that ignores its parents).
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled || rectTransform == null || !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera)) return false;
            bool groupsDone = false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.GetComponents<Component>())
                {
                    if (!(c is ICanvasRaycastFilter filter) || c is Behaviour b && !b.isActiveAndEnabled) continue;
                    if (c is CanvasGroup group)
                    {
                        if (groupsDone) continue;
                        if (!group.IsRaycastLocationValid(sp, eventCamera)) return false;
                        groupsDone = group.ignoreParentGroups;
                    }
                    else if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
            return true;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;
        public bool maskable { get => m_Maskable; set => m_Maskable = value; }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillClockwise = true, m_PreserveAspect;
        [SerializeField] private int m_FillOrigin;

        public Sprite sprite { get => m_Sprite; set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        /// <summary>
        /// Reads and writes the sprite itself, so setting it replaces the sprite. In Unity, an
        /// override sprite is a separate value that is shown instead of the sprite while it is set.
        /// </summary>
        public Sprite overrideSprite { get => m_Sprite; set => sprite = value; }
        public Type type { get => m_Type; set { m_Type = value; SetVerticesDirty(); } }
        public FillMethod fillMethod { get => m_FillMethod; set { m_FillMethod = value; SetVerticesDirty(); } }
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        public bool fillClockwise { get => m_FillClockwise; set { m_FillClockwise = value; SetVerticesDirty(); } }
        public int fillOrigin { get => m_FillOrigin; set { m_FillOrigin = value; SetVerticesDirty(); } }
        public bool preserveAspect { get => m_PreserveAspect; set { m_PreserveAspect = value; SetVerticesDirty(); } }
        public override Texture mainTexture => m_Sprite != null ? m_Sprite.texture : null;
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// Only the empty material hook is called, so a new texture does not queue a geometry
        /// rebuild. Unity also marks the vertices dirty and returns early when the value is
        /// unchanged.
        /// </summary>
        public Texture texture { get => m_Texture; set { m_Texture = value; SetMaterialDirty(); } }
        public Rect uvRect { get => m_UVRect; set { m_UVRect = value; SetVerticesDirty(); } }
        public override Texture mainTexture => m_Texture;
    }

    public class VertexHelper : IDisposable
    {
        private readonly List<Vector3> _positions = new List<Vector3>();
        private readonly List<Color32> _colors = new List<Color32>();
        private readonly List<Vector4> _uv0 = new List<Vector4>(), _uv1 = new List<Vector4>(), _tangents = new List<Vector4>();
        private readonly List<Vector3> _normals = new List<Vector3>();
        private readonly List<int> _indices = new List<int>();

        public int currentVertCount => _positions.Count;
        public int currentIndexCount => _indices.Count;

        public void Clear()
        {
            _positions.Clear();
            _colors.Clear();
            _uv0.Clear();
            _uv1.Clear();
            _normals.Clear();
            _tangents.Clear();
            _indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
            => AddVert(position, color, uv0, Vector4.zero, Vector3.back, new Vector4(1f, 0f, 0f, -1f));

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0, Vector4 uv1, Vector3 normal, Vector4 tangent)
        {
            _positions.Add(position);
            _colors.Add(color);
            _uv0.Add(uv0);
            _uv1.Add(uv1);
            _normals.Add(normal);
            _tangents.Add(tangent);
        }

        public void AddVert(UIVertex v) => AddVert(v.position, v.color, v.uv0, v.uv1, v.normal, v.tangent);

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            _indices.Add(idx0);
            _indices.Add(idx1);
            _indices.Add(idx2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex.position = _positions[i];
            vertex.color = _colors[i];
            vertex.uv0 = _uv0[i];
            vertex.uv1 = _uv1[i];
            vertex.normal = _normals[i];
            vertex.tangent = _tangents[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            _positions[i] = vertex.position;
            _colors[i] = vertex.color;
            _uv0[i] = vertex.uv0;
            _uv1[i] = vertex.uv1;
            _normals[i] = vertex.normal;
            _tangents[i] = vertex.tangent;
        }

        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            if (_positions.Count >= 65000) throw new ArgumentException("Mesh can not have more than 65000 vertices");
            mesh.SetVertices(_positions);
            mesh.SetColors(_colors.ConvertAll(c => (Color)c));
            mesh.SetUVs(0, _uv0);
            mesh.SetUVs(1, _uv1);
            mesh.SetNormals(_normals);
            // The collected tangents are never passed to the mesh, whereas Unity's FillMesh also
            // sets tangents and recalculates bounds.
            mesh.SetTriangles(_indices, 0);
        }

        public void Dispose() => Clear();
    }

    [ExecuteAlways]
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        private Graphic _graphic;

        protected Graphic graphic => _graphic != null ? _graphic : _graphic = GetComponent<Graphic>();

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null) graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null) graphic.SetVerticesDirty();
            base.OnDisable();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        [SerializeField] private ScaleMode m_UiScaleMode;
        [SerializeField] private ScreenMatchMode m_ScreenMatchMode;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float m_MatchWidthOrHeight, m_ScaleFactor = 1f, m_ReferencePixelsPerUnit = 100f;

        public ScaleMode uiScaleMode { get => m_UiScaleMode; set => m_UiScaleMode = value; }
        public ScreenMatchMode screenMatchMode { get => m_ScreenMatchMode; set => m_ScreenMatchMode = value; }
        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }
        public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = value; }
        public float referencePixelsPerUnit { get => m_ReferencePixelsPerUnit; set => m_ReferencePixelsPerUnit = value; }

        // Sets the root canvas's scale factor from the screen size each frame.
        protected virtual void Update()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace) return;
            // Any mode other than ScaleWithScreenSize uses the stored scale factor as-is. Unity
            // derives ConstantPhysicalSize from the screen's DPI and applies the reference pixels
            // per unit.
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize) { canvas.scaleFactor = m_ScaleFactor; return; }
            float w = Screen.width / m_ReferenceResolution.x, h = Screen.height / m_ReferenceResolution.y;
            canvas.scaleFactor = m_ScreenMatchMode == ScreenMatchMode.Expand ? Mathf.Min(w, h)
                : m_ScreenMatchMode == ScreenMatchMode.Shrink ? Mathf.Max(w, h)
                : Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), m_MatchWidthOrHeight));
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] private TextAnchor m_ChildAlignment;
        public TextAnchor childAlignment { get => m_ChildAlignment; set => m_ChildAlignment = value; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float m_Spacing;
        [SerializeField] private bool m_ChildForceExpandWidth = true, m_ChildForceExpandHeight = true, m_ChildControlWidth = true, m_ChildControlHeight = true;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }
        public bool childForceExpandWidth { get => m_ChildForceExpandWidth; set => m_ChildForceExpandWidth = value; }
        public bool childForceExpandHeight { get => m_ChildForceExpandHeight; set => m_ChildForceExpandHeight = value; }
        public bool childControlWidth { get => m_ChildControlWidth; set => m_ChildControlWidth = value; }
        public bool childControlHeight { get => m_ChildControlHeight; set => m_ChildControlHeight = value; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    // No layout pass runs here: children keep the positions and sizes they were given.
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
