// Stand-in for I2.Loc.SimpleJSON (the small JSON tree I2 bundles): every value kept and written as a quoted string.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace I2.Loc.SimpleJSON
{
    /// <summary>
    /// There is no == operator here: SimpleJSON's JSONNode makes a lazy creator compare equal to
    /// null, so node["missing"] == null is true there but false with this stub; test Count or Value
    /// instead.
    /// </summary>
    public abstract class JSONNode
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public virtual JSONNode this[string key]
        {
            get => new JSONLazyCreator(this, key);
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get => new JSONLazyCreator(this, null);
            set { }
        }

        public virtual string Value
        {
            get => string.Empty;
            set { }
        }

        public virtual int Count => 0;

        public virtual void Add(string key, JSONNode item) { }

        public void Add(JSONNode item) => Add(null, item);

        public int AsInt
        {
            get => int.TryParse(Value, NumberStyles.Integer, Inv, out var v) ? v : 0;
            set => Value = value.ToString(Inv);
        }

        public float AsFloat
        {
            get => float.TryParse(Value, NumberStyles.Float, Inv, out var v) ? v : 0f;
            set => Value = value.ToString(Inv);
        }

        public double AsDouble
        {
            get => double.TryParse(Value, NumberStyles.Float, Inv, out var v) ? v : 0d;
            set => Value = value.ToString(Inv);
        }

        public bool AsBool
        {
            get => bool.TryParse(Value, out var v) ? v : !string.IsNullOrEmpty(Value);
            set => Value = value ? "true" : "false";
        }

        public static implicit operator JSONNode(string s) => new JSONData(s);

        public static implicit operator string(JSONNode node) => node?.Value;

        public abstract override string ToString();

        protected static string Quote(string s)
        {
            var sb = new StringBuilder(s.Length + 2).Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: sb.Append(c); break;
                }
            }

            return sb.Append('"').ToString();
        }

        /// <summary>Lenient: unquoted tokens (numbers, true, null ...) are read as their text.</summary>
        public static JSONNode Parse(string json)
        {
            var pos = 0;
            SkipSpace(json, ref pos);
            // Empty or blank input gives an empty JSONClass here, where SimpleJSON's parser
            // returns null.
            if (pos >= json.Length)
                return new JSONClass();
            var node = ParseValue(json, ref pos);
            SkipSpace(json, ref pos);
            if (pos < json.Length)
                throw new FormatException($"JSON Parse: unexpected '{json[pos]}' at {pos}");
            return node;
        }

        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
                pos++;
        }

        private static JSONNode ParseValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length)
                throw new FormatException("JSON Parse: unexpected end");

            var c = s[pos];
            if (c == '{' || c == '[')
            {
                var isObject = c == '{';
                JSONNode container = isObject ? new JSONClass() : new JSONArray();
                var close = isObject ? '}' : ']';
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == close)
                {
                    pos++;
                    return container;
                }

                while (true)
                {
                    string key = null;
                    if (isObject)
                    {
                        key = ParseToken(s, ref pos);
                        SkipSpace(s, ref pos);
                        if (pos >= s.Length || s[pos] != ':')
                            throw new FormatException($"JSON Parse: ':' expected at {pos}");
                        pos++;
                    }

                    container.Add(key, ParseValue(s, ref pos));
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',')
                    {
                        pos++;
                        continue;
                    }

                    if (pos < s.Length && s[pos] == close)
                    {
                        pos++;
                        return container;
                    }

                    throw new FormatException($"JSON Parse: '{close}' expected at {pos}");
                }
            }

            return new JSONData(ParseToken(s, ref pos));
        }

        private static string ParseToken(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            var sb = new StringBuilder();
            if (pos < s.Length && s[pos] == '"')
            {
                for (pos++; pos < s.Length && s[pos] != '"'; pos++)
                {
                    if (s[pos] != '\\')
                    {
                        sb.Append(s[pos]);
                        continue;
                    }

                    var e = s[++pos];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            sb.Append((char) int.Parse(s.Substring(pos + 1, 4), NumberStyles.HexNumber));
                            pos += 4;
                            break;
                        default: sb.Append(e); break;
                    }
                }

                if (pos >= s.Length)
                    throw new FormatException("JSON Parse: unterminated string");
                pos++;
                return sb.ToString();
            }

            while (pos < s.Length && ",:]}".IndexOf(s[pos]) < 0 && !char.IsWhiteSpace(s[pos]))
                sb.Append(s[pos++]);
            if (sb.Length == 0)
                throw new FormatException($"JSON Parse: value expected at {pos}");
            return sb.ToString();
        }
    }

    public class JSONData : JSONNode
    {
        private string _data;

        public JSONData(string value) => _data = value ?? string.Empty;
        public JSONData(int value) => AsInt = value;
        public JSONData(float value) => AsFloat = value;
        public JSONData(double value) => AsDouble = value;
        public JSONData(bool value) => AsBool = value;

        public override string Value
        {
            get => _data;
            set => _data = value ?? string.Empty;
        }

        public override string ToString() => Quote(_data);
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> _list = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get => index >= 0 && index < _list.Count ? _list[index] : new JSONLazyCreator(this, null);
            set
            {
                if (index >= 0 && index < _list.Count)
                    _list[index] = value;
                else
                    _list.Add(value);
            }
        }

        public override JSONNode this[string key]
        {
            get => new JSONLazyCreator(this, null);
            set => _list.Add(value);
        }

        public override int Count => _list.Count;

        public override void Add(string key, JSONNode item) => _list.Add(item ?? new JSONData(string.Empty));

        public override string ToString() => "[ " + string.Join(", ", _list.Select(n => n.ToString())) + " ]";
    }

    public class JSONClass : JSONNode
    {
        private readonly Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get => _dict.TryGetValue(key, out var node) ? node : new JSONLazyCreator(this, key);
            set => _dict[key] = value ?? new JSONData(string.Empty);
        }

        public override JSONNode this[int index]
        {
            get => index >= 0 && index < _dict.Count ? _dict.Values.ElementAt(index) : new JSONLazyCreator(this, null);
            set
            {
                if (index >= 0 && index < _dict.Count)
                    _dict[_dict.Keys.ElementAt(index)] = value;
            }
        }

        public override int Count => _dict.Count;

        public override void Add(string key, JSONNode item) =>
            this[key ?? Guid.NewGuid().ToString()] = item;

        public override string ToString() =>
            "{" + string.Join(", ", _dict.Select(p => Quote(p.Key) + ":" + p.Value.ToString())) + "}";
    }

    /// <summary>What a missing key or index reads as: empty, and attached to its parent once something is set on it.</summary>
    internal sealed class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode _parent;
        private readonly string _key;
        private JSONNode _created;

        public JSONLazyCreator(JSONNode parent, string key)
        {
            _parent = parent;
            _key = key;
        }

        private T Create<T>(T node) where T : JSONNode
        {
            if (_created == null)
            {
                _created = node;
                _parent.Add(_key, node);
            }

            return (T) _created;
        }

        public override JSONNode this[string key]
        {
            get => _created?[key] ?? new JSONLazyCreator(this, key);
            set => Create(new JSONClass())[key] = value;
        }

        public override JSONNode this[int index]
        {
            get => _created?[index] ?? new JSONLazyCreator(this, null);
            set => Create(new JSONArray()).Add(value);
        }

        public override string Value
        {
            get => _created?.Value ?? string.Empty;
            set => Create(new JSONData(string.Empty)).Value = value;
        }

        public override int Count => _created?.Count ?? 0;

        public override void Add(string key, JSONNode item)
        {
            if (key == null)
                Create(new JSONArray()).Add(item);
            else
                Create(new JSONClass())[key] = item;
        }

        public override string ToString() => _created?.ToString() ?? "\"\"";
    }
}
