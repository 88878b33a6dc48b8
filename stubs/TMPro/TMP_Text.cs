// Stand-in for TextMeshPro's text components (TMP_Text, TextMeshProUGUI, TextMeshPro) and their text info. The text
// is laid out with fixed metrics (each character half the font size wide, lines split at '\n', rich-text tags
// skipped): one character info per character, 4 vertices per visible one, line infos, bounds; no glyphs drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        /// <summary>
        /// Only nine of TMP's alignments exist here; Generate reads bits 1024/512 for bottom/middle
        /// and 4/2 for right/center.
        /// </summary>
        TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028
    }

    [Flags]
    public enum TMP_VertexDataUpdateFlags { None = 0, Colors32 = 1, Uv0 = 2, Uv2 = 4, Uv4 = 8, Vertices = 16, All = 255 }

    public class TMP_FontAsset : ScriptableObject { }

    public struct Extents
    {
        public Vector2 min;
        public Vector2 max;

        public Extents(Vector2 min, Vector2 max) { this.min = min; this.max = max; }
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public int lineNumber;
        public int vertexIndex;
        public int materialReferenceIndex;
        public bool isVisible;
        public float pointSize;
        public float baseLine;
        public float ascender;
        public float descender;
        public float origin;
        public float xAdvance;
        public Vector3 bottomLeft;
        public Vector3 topRight;
        public Color32 color;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
        public int visibleCharacterCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float width;
        public float ascender;
        public float baseline;
        public float descender;
        public Extents lineExtents;
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public int vertexCount;
        public Vector3[] vertices;
        public Vector2[] uvs0;
        public Color32[] colors32;
        public int[] triangles;
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        public int lineCount;
        public TMP_CharacterInfo[] characterInfo = Array.Empty<TMP_CharacterInfo>();
        public TMP_LineInfo[] lineInfo = Array.Empty<TMP_LineInfo>();
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { mesh = new Mesh() } };

        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        // Fixed metrics, as fractions of the font size.
        private const float Advance = 0.5f, Ascender = 0.8f, Descender = -0.2f, LineHeight = 1.2f;

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] private float m_fontSize = 36f;
        [SerializeField] private TMP_FontAsset m_fontAsset;
        [SerializeField] private TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] private bool m_isRichText = true, m_isRightToLeft;
        [SerializeField] private int m_maxVisibleCharacters = 99999;
        private TMP_TextInfo _textInfo;
        private Bounds _bounds;
        private bool _dirty = true;

        public virtual string text
        {
            get => m_text;
            set
            {
                if (m_text == value) return;
                m_text = value;
                Changed();
            }
        }

        public float fontSize { get => m_fontSize; set { m_fontSize = value; Changed(); } }
        public TMP_FontAsset font { get => m_fontAsset; set { m_fontAsset = value; Changed(); } }
        public TextAlignmentOptions alignment { get => m_textAlignment; set { m_textAlignment = value; Changed(); } }
        public bool richText { get => m_isRichText; set { m_isRichText = value; Changed(); } }
        /// <summary>
        /// Generate ignores this flag, whereas TMP lays such text out right to left.
        /// </summary>
        public bool isRightToLeftText { get => m_isRightToLeft; set { m_isRightToLeft = value; Changed(); } }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set { m_maxVisibleCharacters = value; Changed(); } }
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }

        public override Color color
        {
            get => base.color;
            set { if (base.color == value) return; base.color = value; _dirty = true; }
        }

        // The layout of the current text; rebuilt on first read after a change, at the end of the frame, or on request.
        public TMP_TextInfo textInfo
        {
            // TMP itself does not rebuild on read: its textInfo keeps the last layout until
            // ForceMeshUpdate or a render.
            get { if (_dirty) Generate(); return _textInfo; }
        }

        public Bounds textBounds
        {
            get { if (_dirty) Generate(); return _bounds; }
        }

        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;

        /// <summary>
        /// Both arguments are ignored, and the layout is rebuilt even on an inactive object, which
        /// TMP skips unless ignoreActiveState is true.
        /// </summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) => Generate();

        public void UpdateVertexData() => UpdateVertexData(TMP_VertexDataUpdateFlags.All);

        // Pushes the (possibly edited) mesh info arrays into the meshes.
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags)
        {
            if (_textInfo == null) return;
            foreach (var m in _textInfo.meshInfo)
            {
                // Only the Vertices, Uv0 and Colors32 flags do anything here, whereas TMP also
                // applies the Uv2 flag.
                if ((flags & TMP_VertexDataUpdateFlags.Vertices) != 0) m.mesh.vertices = m.vertices;
                if ((flags & TMP_VertexDataUpdateFlags.Uv0) != 0) m.mesh.uv = m.uvs0;
                if ((flags & TMP_VertexDataUpdateFlags.Colors32) != 0) m.mesh.colors = Array.ConvertAll(m.colors32, c => (Color)c);
            }
        }

        private void Changed()
        {
            _dirty = true;
            SetVerticesDirty();
        }

        protected override void UpdateGeometry() => Generate();

        private string Parsed()
        {
            var s = m_text ?? string.Empty;
            if (!m_isRichText || s.IndexOf('<') < 0) return s;
            var sb = new System.Text.StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                int close = s[i] == '<' ? s.IndexOf('>', i + 1) : -1;
                // Any tag-like span is dropped and has no effect, whether TMP knows the tag or
                // not: "a<xyz>b" gives "ab", while "a< b>" stays as it is. TMP keeps unrecognized
                // tags as visible text.
                if (close > i + 1 && s[i + 1] != ' ' && s.IndexOf('<', i + 1, close - i - 1) < 0) { i = close; continue; }
                sb.Append(s[i]);
            }
            return sb.ToString();
        }

        private void Generate()
        {
            _dirty = false;
            _textInfo ??= new TMP_TextInfo(this);
            var info = _textInfo;
            string s = Parsed();
            string[] lines = s.Split('\n');
            float size = m_fontSize, advance = size * Advance, asc = size * Ascender, desc = size * Descender, lineHeight = size * LineHeight;
            var r = rectTransform != null ? rectTransform.rect : default;
            int align = (int)m_textAlignment;
            float blockHeight = lines.Length * lineHeight;
            float top = (align & 1024) != 0 ? r.yMin + blockHeight : (align & 512) != 0 ? r.center.y + blockHeight * 0.5f : r.yMax;

            int visible = 0;
            foreach (char c in s) if (!char.IsWhiteSpace(c)) visible++;
            info.characterCount = s.Length;
            info.lineCount = s.Length == 0 ? 0 : lines.Length;
            if (info.characterInfo.Length < s.Length) info.characterInfo = new TMP_CharacterInfo[s.Length];
            if (info.lineInfo.Length < lines.Length) info.lineInfo = new TMP_LineInfo[lines.Length];
            var mesh = info.meshInfo[0];
            mesh.vertexCount = visible * 4;
            mesh.vertices = new Vector3[visible * 4];
            mesh.uvs0 = new Vector2[visible * 4];
            mesh.colors32 = new Color32[visible * 4];
            mesh.triangles = new int[visible * 6];

            Color32 col = color;
            var hidden = new Color32(col.r, col.g, col.b, 0);
            int index = 0, vertex = 0;
            bool any = false;
            for (int l = 0; l < lines.Length; l++)
            {
                string line = lines[l];
                float width = line.Length * advance;
                float x0 = (align & 4) != 0 ? r.xMax - width : (align & 2) != 0 ? r.center.x - width * 0.5f : r.xMin;
                float baseline = top - asc - l * lineHeight;
                int firstIndex = index, lineVisible = 0;
                // The '\n' that ends a line belongs to it, as in TMP.
                int count = line.Length + (l < lines.Length - 1 ? 1 : 0);
                for (int k = 0; k < count; k++, index++)
                {
                    char c = k < line.Length ? line[k] : '\n';
                    float x = x0 + Math.Min(k, line.Length) * advance;
                    var ci = new TMP_CharacterInfo
                    {
                        character = c, index = index, lineNumber = l, pointSize = size, baseLine = baseline,
                        ascender = baseline + asc, descender = baseline + desc, origin = x, xAdvance = x + advance,
                        bottomLeft = new Vector3(x, baseline + desc), topRight = new Vector3(x + advance, baseline + asc),
                        isVisible = !char.IsWhiteSpace(c), vertexIndex = vertex, color = col
                    };
                    if (ci.isVisible)
                    {
                        var c32 = index < m_maxVisibleCharacters ? col : hidden;
                        mesh.vertices[vertex] = ci.bottomLeft;
                        mesh.vertices[vertex + 1] = new Vector3(x, baseline + asc);
                        mesh.vertices[vertex + 2] = ci.topRight;
                        mesh.vertices[vertex + 3] = new Vector3(x + advance, baseline + desc);
                        mesh.uvs0[vertex] = new Vector2(0f, 0f);
                        mesh.uvs0[vertex + 1] = new Vector2(0f, 1f);
                        mesh.uvs0[vertex + 2] = new Vector2(1f, 1f);
                        mesh.uvs0[vertex + 3] = new Vector2(1f, 0f);
                        for (int j = 0; j < 4; j++) mesh.colors32[vertex + j] = c32;
                        int t = vertex / 4 * 6;
                        mesh.triangles[t] = vertex; mesh.triangles[t + 1] = vertex + 1; mesh.triangles[t + 2] = vertex + 2;
                        mesh.triangles[t + 3] = vertex + 2; mesh.triangles[t + 4] = vertex + 3; mesh.triangles[t + 5] = vertex;
                        if (!any) _bounds = new Bounds(ci.bottomLeft, Vector3.zero);
                        _bounds.Encapsulate(ci.bottomLeft);
                        _bounds.Encapsulate(ci.topRight);
                        any = true;
                        vertex += 4;
                        lineVisible++;
                    }
                    info.characterInfo[index] = ci;
                }
                info.lineInfo[l] = new TMP_LineInfo
                {
                    characterCount = count, visibleCharacterCount = lineVisible, firstCharacterIndex = firstIndex,
                    lastCharacterIndex = index - 1, width = width, ascender = baseline + asc, baseline = baseline,
                    descender = baseline + desc,
                    lineExtents = new Extents(new Vector2(x0, baseline + desc), new Vector2(x0 + width, baseline + asc))
                };
            }
            if (!any) _bounds = default;
            info.meshInfo[0] = mesh;
            mesh.mesh.Clear();
            mesh.mesh.vertices = mesh.vertices;
            mesh.mesh.uv = mesh.uvs0;
            mesh.mesh.colors = Array.ConvertAll(mesh.colors32, c => (Color)c);
            mesh.mesh.triangles = mesh.triangles;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
