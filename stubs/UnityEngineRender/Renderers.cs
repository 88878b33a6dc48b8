// Stand-in for UnityEngine's Mesh, MeshFilter, the Renderer family (MeshRenderer, SpriteRenderer, LineRenderer,
// TrailRenderer), ParticleSystem and Camera (a real perspective/orthographic projection from its transform).
// Nothing is drawn; what the game sets is kept, and bounds and rays are computed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Per-frame upkeep for stand-ins that get no Unity messages (components that are not MonoBehaviours).
    internal interface IFrameTicked
    {
        void Tick();
    }

    internal static class FrameTicks
    {
        private static readonly List<IFrameTicked> _items = new List<IFrameTicked>();

        static FrameTicks() => EngineLoop.FrameStarted += TickAll;

        public static void Add(IFrameTicked item) => _items.Add(item);

        private static void TickAll()
        {
            _items.RemoveAll(i => i is Object o && o == null);
            foreach (var item in _items.ToArray()) item.Tick();
        }
    }

    public sealed class Mesh : Object
    {
        private readonly List<Vector3> _vertices = new List<Vector3>();
        private readonly List<Vector3> _normals = new List<Vector3>();
        private readonly List<Color> _colors = new List<Color>();
        private readonly List<Vector4>[] _uvs = new List<Vector4>[8];
        private readonly List<List<int>> _subMeshes = new List<List<int>> { new List<int>() };
        private Bounds _bounds;

        public Mesh() { for (int i = 0; i < _uvs.Length; i++) _uvs[i] = new List<Vector4>(); }

        public int vertexCount => _vertices.Count;
        public int subMeshCount => _subMeshes.Count;
        public Bounds bounds { get => _bounds; set => _bounds = value; }

        public Vector3[] vertices { get => _vertices.ToArray(); set { SetVertices(new List<Vector3>(value)); } }
        public Vector3[] normals { get => _normals.ToArray(); set => Replace(_normals, value); }
        public Color[] colors { get => _colors.ToArray(); set => Replace(_colors, value); }
        public Vector2[] uv { get => _uvs[0].ConvertAll(v => (Vector2)v).ToArray(); set => Replace(_uvs[0], Array.ConvertAll(value, v => (Vector4)v)); }

        public int[] triangles
        {
            get { var all = new List<int>(); foreach (var s in _subMeshes) all.AddRange(s); return all.ToArray(); }
            set { _subMeshes.Clear(); _subMeshes.Add(new List<int>(value)); RecalculateBounds(); }
        }

        private static void Replace<T>(List<T> list, IEnumerable<T> values)
        {
            list.Clear();
            if (values != null) list.AddRange(values);
        }

        internal Mesh Copy()
        {
            var m = new Mesh { name = name + " Instance", _bounds = _bounds };
            m._vertices.AddRange(_vertices);
            m._normals.AddRange(_normals);
            m._colors.AddRange(_colors);
            for (int i = 0; i < _uvs.Length; i++) m._uvs[i].AddRange(_uvs[i]);
            m._subMeshes.Clear();
            foreach (var s in _subMeshes) m._subMeshes.Add(new List<int>(s));
            return m;
        }

        public void Clear()
        {
            _vertices.Clear();
            _normals.Clear();
            _colors.Clear();
            foreach (var u in _uvs) u.Clear();
            _subMeshes.Clear();
            _subMeshes.Add(new List<int>());
            _bounds = default;
        }

        public void RecalculateBounds()
        {
            if (_vertices.Count == 0) { _bounds = default; return; }
            var b = new Bounds(_vertices[0], Vector3.zero);
            foreach (var v in _vertices) b.Encapsulate(v);
            _bounds = b;
        }

        public void GetVertices(List<Vector3> result) => Replace(result, _vertices);
        public void SetVertices(List<Vector3> values) { Replace(_vertices, values); RecalculateBounds(); }
        public void GetNormals(List<Vector3> result) => Replace(result, _normals);
        public void SetNormals(List<Vector3> values) => Replace(_normals, values);
        public void GetColors(List<Color> result) => Replace(result, _colors);
        public void SetColors(List<Color> values) => Replace(_colors, values);
        public void SetColors(Color[] values) => Replace(_colors, values);
        public void GetUVs(int channel, List<Vector2> result) => Replace(result, _uvs[channel].ConvertAll(v => (Vector2)v));
        public void GetUVs(int channel, List<Vector4> result) => Replace(result, _uvs[channel]);
        public void SetUVs(int channel, List<Vector2> values) => Replace(_uvs[channel], values.ConvertAll(v => (Vector4)v));
        public void SetUVs(int channel, List<Vector4> values) => Replace(_uvs[channel], values);
        public void SetUVs(int channel, Vector4[] values) => Replace(_uvs[channel], values);

        public void GetTriangles(List<int> result, int submesh) => Replace(result, _subMeshes[submesh]);
        public int[] GetTriangles(int submesh) => _subMeshes[submesh].ToArray();
        public void SetTriangles(int[] values, int submesh) => SetTriangles(new List<int>(values), submesh);

        /// <summary>
        /// An index outside the vertex range throws here, and a submesh index past the end adds
        /// empty submeshes; Unity logs an error in both cases instead, and needs subMeshCount set
        /// before a new submesh can be filled.
        /// </summary>
        public void SetTriangles(List<int> values, int submesh)
        {
            foreach (int i in values)
                if (i < 0 || i >= _vertices.Count) throw new ArgumentException("Mesh.SetTriangles: index out of the vertex range");
            while (_subMeshes.Count <= submesh) _subMeshes.Add(new List<int>());
            Replace(_subMeshes[submesh], values);
            RecalculateBounds();
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }

        // Like Unity, the first read of mesh gives this filter its own copy of a shared mesh.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                else if (!_owned) m_Mesh = m_Mesh.Copy();
                _owned = true;
                return m_Mesh;
            }
            set { m_Mesh = value; _owned = true; }
        }

        private bool _owned;
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = Array.Empty<Material>();
        private MaterialPropertyBlock _block;
        private bool[] _instanced = Array.Empty<bool>();

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// This stub has no camera culling, so isVisible is true whenever the renderer is enabled
        /// and its object is active in the hierarchy; Unity's isVisible reports whether any camera
        /// actually sees the renderer.
        /// </summary>
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) sharedMaterials = new[] { value }; else { m_Materials[0] = value; _instanced[0] = false; } }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = (Material[])(value ?? Array.Empty<Material>()).Clone(); _instanced = new bool[m_Materials.Length]; }
        }

        // Reading material gives this renderer its own copy, as Unity does.
        public Material material
        {
            get => Instanced(0);
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get { var r = new Material[m_Materials.Length]; for (int i = 0; i < r.Length; i++) r[i] = Instanced(i); return r; }
            set => sharedMaterials = value;
        }

        private Material Instanced(int i)
        {
            if (i >= m_Materials.Length || m_Materials[i] == null) return null;
            if (_instanced.Length != m_Materials.Length) _instanced = new bool[m_Materials.Length];
            if (!_instanced[i])
            {
                m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                _instanced[i] = true;
            }
            return m_Materials[i];
        }

        public bool HasPropertyBlock() => _block != null;

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (_block != null) properties.Values.CopyFrom(_block.Values);
            else properties.Clear();
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { _block = null; return; }
            _block ??= new MaterialPropertyBlock();
            _block.Values.CopyFrom(properties.Values);
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // World-space box around the given local-space box.
        internal Bounds ToWorld(Bounds local)
        {
            var t = transform;
            var b = new Bounds(t.TransformPoint(local.min), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                var c = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
                b.Encapsulate(t.TransformPoint(c));
            }
            return b;
        }
    }

    public sealed class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                var mesh = GetComponent<MeshFilter>()?.sharedMesh;
                return mesh != null ? ToWorld(mesh.bounds) : base.bounds;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public override Bounds bounds => m_Sprite != null ? ToWorld(m_Sprite.bounds) : base.bounds;
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = Array.Empty<Vector3>();
        [SerializeField] private float m_StartWidth = 1f, m_EndWidth = 1f, m_WidthMultiplier = 1f;
        [SerializeField] private bool m_UseWorldSpace = true, m_Loop;
        [SerializeField] private Color m_StartColor = Color.white, m_EndColor = Color.white;
        [SerializeField] private Gradient m_ColorGradient = new Gradient();

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];

        public void SetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(positions, m_Positions, n);
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(m_Positions, positions, n);
            return n;
        }

        public float startWidth { get => m_StartWidth; set => m_StartWidth = value; }
        public float endWidth { get => m_EndWidth; set => m_EndWidth = value; }
        public float widthMultiplier { get => m_WidthMultiplier; set => m_WidthMultiplier = value; }
        public bool useWorldSpace { get => m_UseWorldSpace; set => m_UseWorldSpace = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public Color startColor { get => m_StartColor; set => m_StartColor = value; }
        public Color endColor { get => m_EndColor; set => m_EndColor = value; }

        // Like Unity, the getter hands out a copy and the setter stores one.
        public Gradient colorGradient
        {
            get => Copy(m_ColorGradient);
            set => m_ColorGradient = Copy(value);
        }

        private static Gradient Copy(Gradient g)
        {
            var c = new Gradient();
            if (g != null) c.SetKeys(g.colorKeys, g.alphaKeys);
            return c;
        }

        public override Bounds bounds
        {
            get
            {
                if (m_Positions.Length == 0) return base.bounds;
                var b = new Bounds(m_Positions[0], Vector3.zero);
                foreach (var p in m_Positions) b.Encapsulate(p);
                return m_UseWorldSpace ? b : ToWorld(b);
            }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] private bool m_Emitting = true;
        [SerializeField] private float m_Time = 5f, m_WidthMultiplier = 1f;

        public bool emitting { get => m_Emitting; set => m_Emitting = value; }
        public float time { get => m_Time; set => m_Time = value; }
        public float widthMultiplier { get => m_WidthMultiplier; set => m_WidthMultiplier = value; }
        /// <summary>
        /// No trail points are kept in this stub, so Clear does nothing; Unity removes all points
        /// of the trail.
        /// </summary>
        public void Clear() { }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    // No particles are simulated: the system tracks playing, emitting and its play time against main.duration.
    public sealed class ParticleSystem : Component, IFrameTicked
    {
        [SerializeField] private float m_Duration = 5f, m_SimulationSpeed = 1f;
        [SerializeField] private bool m_Looping = true, m_PlayOnAwake = true, m_EmissionEnabled = true;
        [SerializeField] private float m_RateOverTimeMultiplier = 10f;
        private bool _playing, _emitting, _paused;
        private float _time;

        public ParticleSystem() => FrameTicks.Add(this);

        public struct MainModule
        {
            private readonly ParticleSystem _s;
            internal MainModule(ParticleSystem s) { _s = s; }
            public float duration { get => _s.m_Duration; set => _s.m_Duration = value; }
            public bool loop { get => _s.m_Looping; set => _s.m_Looping = value; }
            public bool playOnAwake { get => _s.m_PlayOnAwake; set => _s.m_PlayOnAwake = value; }
            public float simulationSpeed { get => _s.m_SimulationSpeed; set => _s.m_SimulationSpeed = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _s;
            internal EmissionModule(ParticleSystem s) { _s = s; }
            public bool enabled { get => _s.m_EmissionEnabled; set => _s.m_EmissionEnabled = value; }
            public float rateOverTimeMultiplier { get => _s.m_RateOverTimeMultiplier; set => _s.m_RateOverTimeMultiplier = value; }
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public bool isPlaying => _playing && !_paused;
        public bool isEmitting => _emitting && !_paused;
        public bool isPaused => _paused;
        public bool isStopped => !_playing && !_paused;
        public float time { get => _time; set => _time = value; }
        /// <summary>
        /// Always 0 here because no particles are simulated; Unity reports the number of live
        /// particles.
        /// </summary>
        public int particleCount => 0;

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
            => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            foreach (var s in Systems(withChildren))
            {
                if (!s._playing && !s._paused) s._time = 0f;
                s._playing = s._emitting = true;
                s._paused = false;
            }
        }

        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);

        // Without simulated particles nothing outlives the emission, so both behaviours end playback.
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var s in Systems(withChildren))
            {
                s._playing = s._emitting = s._paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) s._time = 0f;
            }
        }

        public void Pause(bool withChildren = true) { foreach (var s in Systems(withChildren)) if (s._playing) s._paused = true; }
        /// <summary>
        /// This Clear does nothing and leaves the play state as it is; Unity removes all live
        /// particles, and this stub has none to remove.
        /// </summary>
        public void Clear(bool withChildren = true) { }
        public bool IsAlive(bool withChildren = true) => isPlaying;

        void IFrameTicked.Tick()
        {
            if (!_playing || _paused) return;
            if (!gameObject.activeInHierarchy) { _playing = _emitting = false; return; }
            _time += Time.deltaTime * m_SimulationSpeed;
            if (!m_Looping && _time >= m_Duration) _playing = _emitting = false;
        }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f, m_NearClip = 0.3f, m_FarClip = 1000f, m_OrthographicSize = 5f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private float m_Depth;
        private float _aspect = -1f;

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public float nearClipPlane { get => m_NearClip; set => m_NearClip = value; }
        public float farClipPlane { get => m_FarClip; set => m_FarClip = value; }
        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public Color backgroundColor { get => m_BackgroundColor; set => m_BackgroundColor = value; }
        public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
        public float depth { get => m_Depth; set => m_Depth = value; }
        /// <summary>
        /// The camera always covers the whole screen in this stub because it has no viewport rect;
        /// Unity scales pixelWidth and pixelHeight by the camera's rect.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // Follows the screen until set, like Unity.
        public float aspect { get => _aspect > 0f ? _aspect : (float)pixelWidth / pixelHeight; set => _aspect = value; }
        public void ResetAspect() => _aspect = -1f;

        // Half extents of the view at distance 1 (perspective) or of the view volume (orthographic).
        private Vector2 HalfExtents
        {
            get
            {
                float h = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
                return new Vector2(h * aspect, h);
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var t = transform;
            var e = HalfExtents;
            float nx = pos.x / pixelWidth * 2f - 1f, ny = pos.y / pixelHeight * 2f - 1f;
            if (m_Orthographic)
                return new Ray(t.position + t.rotation * new Vector3(nx * e.x, ny * e.y, m_NearClip), t.rotation * Vector3.forward);
            var dir = new Vector3(nx * e.x, ny * e.y, 1f);
            return new Ray(t.position + t.rotation * (dir * m_NearClip), t.rotation * dir);
        }

        // x, y in pixels; z is the distance in front of the camera along its view axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var local = Quaternion.Inverse(t.rotation) * (position - t.position);
            var e = HalfExtents;
            float d = m_Orthographic ? 1f : local.z;
            float nx = local.x / (d * e.x), ny = local.y / (d * e.y);
            return new Vector3((nx + 1f) * 0.5f * pixelWidth, (ny + 1f) * 0.5f * pixelHeight, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var t = transform;
            var e = HalfExtents;
            float nx = position.x / pixelWidth * 2f - 1f, ny = position.y / pixelHeight * 2f - 1f;
            float d = m_Orthographic ? 1f : position.z;
            return t.position + t.rotation * new Vector3(nx * e.x * d, ny * e.y * d, position.z);
        }
    }
}
