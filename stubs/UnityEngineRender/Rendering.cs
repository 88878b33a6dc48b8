// Stand-in for UnityEngine's rendering assets: Texture, Texture2D, RenderTexture (temporary pool), Sprite, Shader
// (stable property ids, global keywords and values), Material, MaterialPropertyBlock and Graphics. Values set are
// kept and read back; no pixels are drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Property values by id, shared by Material, MaterialPropertyBlock and the Shader globals.
    internal sealed class ShaderValues
    {
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();

        public void Set(int id, object value) => _values[id] = value;
        public T Get<T>(int id) => _values.TryGetValue(id, out var v) && v is T t ? t : default;
        public bool Has(int id) => _values.ContainsKey(id);
        public int Count => _values.Count;
        public void Clear() => _values.Clear();

        public void CopyFrom(ShaderValues other)
        {
            _values.Clear();
            foreach (var pair in other._values) _values[pair.Key] = pair.Value;
        }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGBFloat = 11, R8 = 16, RFloat = 14, RHalf = 15, Default = 7 }

    public class Texture : Object
    {
        [SerializeField] private int m_Width, m_Height;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private static Texture2D _black, _white, _red;
        private Color[] _pixels;

        public Texture2D() : this(4, 4) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public static Texture2D blackTexture => _black ??= Filled("black", Color.black);
        public static Texture2D whiteTexture => _white ??= Filled("white", Color.white);
        public static Texture2D redTexture => _red ??= Filled("red", Color.red);

        private static Texture2D Filled(string name, Color c)
        {
            var t = new Texture2D(4, 4) { name = name };
            for (int i = 0; i < t._pixels.Length; i++) t._pixels[i] = c;
            return t;
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped to the nearest edge pixel, whatever wrapMode
        /// holds; Unity wraps them around when the wrap mode is Repeat.
        /// </summary>
        public Color GetPixel(int x, int y) => _pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) _pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])_pixels.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, _pixels, Math.Min(colors.Length, _pixels.Length));
        public void Apply() { }
    }

    public struct RenderTextureDescriptor
    {
        public RenderTextureDescriptor(int width, int height, RenderTextureFormat colorFormat = RenderTextureFormat.Default, int depthBufferBits = 0)
        {
            this.width = width;
            this.height = height;
            this.colorFormat = colorFormat;
            this.depthBufferBits = depthBufferBits;
            msaaSamples = 1;
        }

        public int width { get; set; }
        public int height { get; set; }
        public RenderTextureFormat colorFormat { get; set; }
        public int depthBufferBits { get; set; }
        public int msaaSamples { get; set; }
    }

    public sealed class RenderTexture : Texture
    {
        /// <summary>
        /// Released temporaries stay in this pool for the whole run; Unity destroys pooled
        /// temporaries that go unused for a few frames.
        /// </summary>
        private static readonly List<RenderTexture> _free = new List<RenderTexture>();
        private RenderTextureDescriptor _descriptor;
        private bool _created;

        private RenderTexture() : this(new RenderTextureDescriptor(256, 256)) { }
        public RenderTexture(RenderTextureDescriptor desc) { descriptor = desc; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
            : this(new RenderTextureDescriptor(width, height, format, depth)) { }

        public static RenderTexture active { get; set; }

        public RenderTextureDescriptor descriptor
        {
            get => _descriptor;
            set { _descriptor = value; base.width = value.width; base.height = value.height; }
        }

        public override int width { get => _descriptor.width; set { _descriptor.width = value; base.width = value; } }
        public override int height { get => _descriptor.height; set { _descriptor.height = value; base.height = value; } }
        public int depth => _descriptor.depthBufferBits;
        public RenderTextureFormat format => _descriptor.colorFormat;

        public bool Create() => _created = true;
        public void Release() => _created = false;
        public bool IsCreated() => _created;

        // A released temporary texture with the same size and format is handed out again.
        public static RenderTexture GetTemporary(RenderTextureDescriptor desc)
        {
            int i = _free.FindIndex(t => t.width == desc.width && t.height == desc.height && t.format == desc.colorFormat && t.depth == desc.depthBufferBits);
            if (i < 0) return new RenderTexture(desc) { name = "TempBuffer" };
            var found = _free[i];
            _free.RemoveAt(i);
            return found;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
            => GetTemporary(new RenderTextureDescriptor(width, height, format, depthBuffer));

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !_free.Contains(temp)) _free.Add(temp);
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        /// <summary>
        /// Returns the pivot exactly as it was given to Create. Create takes a normalized pivot,
        /// while Unity's Sprite.pivot reports it in pixels of the rect.
        /// </summary>
        public Vector2 pivot => m_Pivot;
        public float pixelsPerUnit => m_PixelsPerUnit;
        /// <summary>
        /// Centred on the origin whatever the pivot is; in Unity the pivot shifts the centre of the
        /// bounds.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Rect.width, m_Rect.height) / m_PixelsPerUnit);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit };
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        private static readonly HashSet<string> _keywords = new HashSet<string>();
        internal static readonly ShaderValues Globals = new ShaderValues();

        // Ids count up from 1 in order of first use, so a name always maps to the same id within a run.
        public static int PropertyToID(string name)
        {
            lock (_ids)
            {
                if (!_ids.TryGetValue(name, out int id)) _ids[name] = id = _ids.Count + 1;
                return id;
            }
        }

        /// <summary>
        /// An unknown name makes and caches a new Shader here, so this never returns null; Unity
        /// returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (_shaders)
            {
                if (!_shaders.TryGetValue(name, out var s)) _shaders[name] = s = new Shader { name = name };
                return s;
            }
        }

        public static void EnableKeyword(string keyword) => _keywords.Add(keyword);
        public static void DisableKeyword(string keyword) => _keywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => _keywords.Contains(keyword);

        public static void SetGlobalFloat(int id, float value) => Globals.Set(id, value);
        public static void SetGlobalFloat(string name, float value) => Globals.Set(PropertyToID(name), value);
        public static void SetGlobalInt(int id, int value) => Globals.Set(id, (float)value);
        public static void SetGlobalColor(int id, Color value) => Globals.Set(id, (Vector4)value);
        public static void SetGlobalVector(int id, Vector4 value) => Globals.Set(id, value);
        public static void SetGlobalTexture(int id, Texture value) => Globals.Set(id, value);
        public static void SetGlobalTexture(string name, Texture value) => Globals.Set(PropertyToID(name), value);
        public static float GetGlobalFloat(int id) => Globals.Get<float>(id);
        public static Vector4 GetGlobalVector(int id) => Globals.Get<Vector4>(id);
        public static Color GetGlobalColor(int id) => Globals.Get<Vector4>(id);
        public static Texture GetGlobalTexture(int id) => Globals.Get<Texture>(id);
    }

    public class Material : Object
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private static readonly int MainTexId = Shader.PropertyToID("_MainTex");
        private readonly ShaderValues _values = new ShaderValues();
        private readonly HashSet<string> _keywords = new HashSet<string>();

        // Unity has no empty constructor; blank placeholder materials are made through this one.
        private Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            _values.CopyFrom(source._values);
            _keywords.UnionWith(source._keywords);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Color color { get => GetColor(ColorId); set => SetColor(ColorId, value); }
        public Texture mainTexture { get => GetTexture(MainTexId); set => SetTexture(MainTexId, value); }

        public string[] shaderKeywords
        {
            get => new List<string>(_keywords).ToArray();
            set { _keywords.Clear(); _keywords.UnionWith(value ?? Array.Empty<string>()); }
        }

        public void EnableKeyword(string keyword) => _keywords.Add(keyword);
        public void DisableKeyword(string keyword) => _keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => _keywords.Contains(keyword);

        /// <summary>
        /// True only once a value has been set on this material; Unity checks the properties the
        /// shader declares. For the same reason, an unset property reads back as a default value
        /// here (0, a zero colour or null), not as the shader's default.
        /// </summary>
        public bool HasProperty(int id) => _values.Has(id);
        public bool HasProperty(string name) => _values.Has(Shader.PropertyToID(name));

        public void SetFloat(int id, float value) => _values.Set(id, value);
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetInt(int id, int value) => _values.Set(id, (float)value);
        public void SetInt(string name, int value) => SetInt(Shader.PropertyToID(name), value);
        public void SetColor(int id, Color value) => _values.Set(id, (Vector4)value);
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetVector(int id, Vector4 value) => _values.Set(id, value);
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetTexture(int id, Texture value) => _values.Set(id, value);
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);

        public float GetFloat(int id) => _values.Get<float>(id);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public int GetInt(int id) => (int)_values.Get<float>(id);
        public int GetInt(string name) => GetInt(Shader.PropertyToID(name));
        public Color GetColor(int id) => _values.Get<Vector4>(id);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Vector4 GetVector(int id) => _values.Get<Vector4>(id);
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Texture GetTexture(int id) => _values.Get<Texture>(id);
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly ShaderValues Values = new ShaderValues();

        public bool isEmpty => Values.Count == 0;
        public void Clear() => Values.Clear();

        public void SetFloat(int id, float value) => Values.Set(id, value);
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetInt(int id, int value) => Values.Set(id, (float)value);
        public void SetColor(int id, Color value) => Values.Set(id, (Vector4)value);
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetVector(int id, Vector4 value) => Values.Set(id, value);
        public void SetTexture(int id, Texture value) => Values.Set(id, value);

        public float GetFloat(int id) => Values.Get<float>(id);
        public int GetInt(int id) => (int)Values.Get<float>(id);
        public Color GetColor(int id) => Values.Get<Vector4>(id);
        public Vector4 GetVector(int id) => Values.Get<Vector4>(id);
        public Texture GetTexture(int id) => Values.Get<Texture>(id);
    }

    // Nothing is drawn: a blit only requires its target to exist.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null, -1);

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            if (dest != null && !dest.IsCreated()) dest.Create();
        }
    }
}

namespace UnityEngine
{
    // Unity's low-level graphics calls: nothing is drawn here.
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}
