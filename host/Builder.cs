// What Unity reads from scene and asset files: design data from 006_Evdarel/data (<Type>.json, Windows.json) applied to
// the objects the host builds, and blank placeholders for every other serialized UnityEngine.Object field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Builder
    {
        private const int MaxDepth = 4; // deep enough for a toggle's graphic in the menu's newsletter form, in its social hub
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly Game = typeof(Evdarel.Application.BootstrapInstaller).Assembly;
        private static JObject _windows;

        public static readonly string DataDir = FindDataDir();

        // Objects a field of their type points at instead of a new placeholder: shared assets and the scene's own objects.
        public static readonly List<Object> Known = new List<Object>();

        // Serialized values the scenes and prefabs hold that are no design data (window ids, links between windows), by type.
        public static JObject Windows => _windows ??= JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "Windows.json")));

        private static string FindDataDir()
        {
            var env = Environment.GetEnvironmentVariable("GAME_CONTENT_PATH");
            if (!string.IsNullOrEmpty(env)) return env;
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "006_Evdarel", "data"))) return Path.Combine(d.FullName, "006_Evdarel", "data");
            throw new DirectoryNotFoundException("006_Evdarel/data not found; set GAME_CONTENT_PATH");
        }

        private static readonly Dictionary<string, JObject> DataCache = new Dictionary<string, JObject>();

        public static JObject Data(string name)
        {
            if (DataCache.TryGetValue(name, out var d)) return d;
            var path = Path.Combine(DataDir, name + ".json");
            return DataCache[name] = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
        }

        public static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Declared);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static object Get(object target, string field)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
                if (t.GetField(field, Declared) is FieldInfo f) return f.GetValue(target);
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        // A component on a new GameObject (a child of parent, else a root of the scene being built), data applied, fields filled.
        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return (T)AddTo(parent == null ? new GameObject(name) : Child(parent, name), typeof(T), 0);
        }

        // Windows.json values, then <Type>.json design data, then placeholders for what is still empty.
        public static void Apply(Object o, int depth)
        {
            var type = o.GetType();
            var values = Windows[type.Name] as JObject;
            if (values != null) JsonUtility.FromJsonOverwrite(values.ToString(), o);
            if (type != typeof(Evdarel.Globe.GlobeInfo) && Data(type.Name) is JObject data && data["items"] == null)
                JsonUtility.FromJsonOverwrite(data.ToString(), o);
            var owner = (o as Component)?.gameObject;
            // "prefabs": the components a GameObject field's prefab holds ("_field": "Component Component2").
            if (values?["prefabs"] is JObject prefabs)
                foreach (var (field, components) in prefabs)
                {
                    var prefab = PrefabAssets.Create(field);
                    foreach (var name in ((string)components).Split(' '))
                        AddTo(prefab, Game.GetTypes().Concat(typeof(Animation).Assembly.GetTypes()).First(t => t.Name == name), depth + 1);
                    Set(o, field, prefab);
                }
            // "sizes": how many parts an array of objects holds ("_slots": 8).
            if (values?["sizes"] is JObject sizes)
                foreach (var (field, n) in sizes)
                {
                    var f = Fields(type).First(x => x.Name == field);
                    var e = Element(f.FieldType);
                    var a = Array.CreateInstance(e, (int)n);
                    for (int i = 0; i < a.Length; i++) a.SetValue(Make(e, field + i, owner, o, depth + 1), i);
                    f.SetValue(o, f.FieldType.IsArray ? a : Activator.CreateInstance(f.FieldType, a));
                }
            if (type.Assembly == Game) Fill(o, owner, depth);
            else // an engine component's parts of its own hierarchy: a scroll view's content, a toggle's graphic
                foreach (var f in Fields(type).Where(f => (typeof(Transform).IsAssignableFrom(f.FieldType) || typeof(UnityEngine.UI.Graphic).IsAssignableFrom(f.FieldType))
                                                          && !(f.GetValue(o) is Object v && v != null)))
                    f.SetValue(o, Make(f.FieldType, f.Name, owner, o, depth + 1));
            if (values != null && owner != null) AddChildren(owner, o, values);
            // "links": GameObject fields that point at the object itself (".") or at a child by path ("_field": "a/b" or a list);
            // a component field gets that component on the child (a text's reveal on the text itself).
            if (values?["links"] is JObject links && owner != null)
                foreach (var (field, paths) in links)
                {
                    var gos = (paths is JArray a ? a.Select(p => (string)p) : new[] { (string)paths })
                        .Select(p => p == "." ? owner : owner.transform.Find(p).gameObject).ToArray();
                    var f = Fields(type).First(x => x.Name == field);
                    f.SetValue(o, typeof(Component).IsAssignableFrom(f.FieldType) ? AddTo(gos[0], f.FieldType, depth + 1) : f.FieldType.IsArray ? gos : gos[0]);
                }
            // "terms": a text the prefab localizes with I2's Localize component, on the field's object ("_field": "term").
            if (values?["terms"] is JObject terms)
                foreach (var (field, term) in terms)
                    ((Component)Get(o, field)).gameObject.AddComponent<Localize>().Term = (string)term;
            // "positions": where a child sits from the object's centre (a window's: screen pixels), as the prefab lays it out.
            if (values?["positions"] is JObject positions && owner != null)
                foreach (var (path, p) in positions)
                    owner.transform.Find(path).localPosition = new Vector3((float)p["x"], (float)p["y"]);
            // "rects": the size of a child's rectangle ("." the object's own) and the scale the prefab gives it (a world-space
            // menu's: world units).
            if (values?["rects"] is JObject rects && owner != null)
                foreach (var (path, r) in rects)
                {
                    var rect = (RectTransform)(path == "." ? owner.transform : owner.transform.Find(path));
                    rect.sizeDelta = new Vector2((float)r["x"], (float)r["y"]);
                    rect.localScale = Vector3.one * ((float?)r["scale"] ?? 1f);
                }
            // "active": false, an object the prefab keeps hidden until the code shows it.
            if (values?["active"]?.Value<bool>() == false && owner != null) owner.SetActive(false);
        }

        // Host-only keys of a Windows.json entry: "children" (components under the object, one per item, e.g. the
        // superweapon items of a window) and "buttons" (child Buttons whose click calls a method of the object, as a
        // prefab's persistent onClick listener does: "Name": "Method" or "Method argument"; an existing child of that name
        // keeps its Button; "." is the object itself).
        private static void AddChildren(GameObject owner, Object target, JObject values)
        {
            if (values["children"] is JObject children)
                foreach (var (typeName, items) in children)
                {
                    var type = Game.GetTypes().First(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
                    int i = 0;
                    foreach (JObject item in items)
                    {
                        var c = AddTo(Child(owner.transform, (string)item["name"] ?? typeName + i++), type, 1);
                        JsonUtility.FromJsonOverwrite(item.ToString(), c);
                    }
                }
            if (values["buttons"] is JObject buttons)
                foreach (var (name, call) in buttons)
                {
                    var go = name == "." ? owner : owner.transform.Find(name)?.gameObject ?? Child(owner.transform, name);
                    if (go.GetComponent<UnityEngine.UI.Button>() == null) go.AddComponent<UnityEngine.UI.Button>();
                    var parts = ((string)call).Split(' ', 2);
                    // A button named after a GameObject field of the object is that field (a window's _nextButton).
                    Fields(target.GetType()).FirstOrDefault(f => f.Name == name && f.FieldType == typeof(GameObject))?.SetValue(target, go);
                    var pc = go.AddComponent<PersistentCall>();
                    pc.Target = (MonoBehaviour)target;
                    pc.Method = parts[0];
                    pc.Argument = parts.Length > 1 ? parts[1] : null;
                }
        }

        public static void Fill(object obj, GameObject owner, int depth)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (t == typeof(string))
                {
                    if (v == null) f.SetValue(obj, ""); // Unity's serializer keeps no null string
                }
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    if (!(v is Object o) || o == null) f.SetValue(obj, Make(t, f.Name, owner, obj, depth + 1));
                }
                else if (Element(t) is Type e)
                {
                    if (v == null || ((IList)v).Count == 0) v = Items(t, e) ?? v;
                    if (v == null) v = t.IsArray ? Array.CreateInstance(e, 0) : Activator.CreateInstance(t);
                    f.SetValue(obj, v);
                    if (IsPlain(e) && depth < 8)
                    {
                        var list = (IList)v;
                        for (int i = 0; i < list.Count; i++)
                        {
                            var item = list[i] ?? New(e);
                            Fill(item, owner, depth + 1);
                            list[i] = item;
                        }
                    }
                }
                else if (IsPlain(t) && depth < 8)
                {
                    v ??= New(t);
                    Fill(v, owner, depth + 1);
                    f.SetValue(obj, v);
                }
            }
        }

        // Data for a whole array or list: <Element>.json as {"items": [...]}.
        private static IList Items(Type t, Type e)
        {
            if (!(Data(e.Name)?["items"] is JArray items)) return null;
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
            foreach (var item in items)
            {
                object x;
                if (typeof(ScriptableObject).IsAssignableFrom(e))
                {
                    var so = ScriptableObject.CreateInstance(e);
                    JsonUtility.FromJsonOverwrite(item.ToString(), so);
                    Fill(so, null, 1);
                    x = so;
                }
                else x = JsonUtility.FromJson(item.ToString(), e);
                list.Add(x);
            }
            if (!t.IsArray) return list;
            var a = Array.CreateInstance(e, list.Count);
            list.CopyTo(a, 0);
            return a;
        }

        private static Object Make(Type t, string name, GameObject owner, object holder, int depth)
        {
            t = Concrete(t);
            if (t == null) return null;
            var known = Known.FirstOrDefault(k => k != null && t.IsInstanceOfType(k));
            if (known != null) return known;
            if (t == typeof(GameObject)) return depth <= MaxDepth ? PrefabAssets.Create(name) : null;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (depth > MaxDepth) return null;
                var own = owner != null && t != typeof(Transform) && t != typeof(RectTransform) ? owner.GetComponent(t) : null;
                if (own != null && !ReferenceEquals(own, holder)) return own;
                // A canvas group fades and locks the object that holds it, so a prefab keeps it there.
                if (t == typeof(CanvasGroup) && owner != null) return owner.AddComponent<CanvasGroup>();
                // An installer's own components are scene objects the host made (Known); its other game components are prefabs.
                bool asset = owner == null || name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0
                             || holder is Zenject.MonoInstaller && t.Assembly == Game;
                var go = asset ? PrefabAssets.Create(name, IsUi(t) ? new[] { typeof(RectTransform) } : Type.EmptyTypes) : Child(owner.transform, name);
                return AddTo(go, t, depth);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                var so = ScriptableObject.CreateInstance(t);
                so.name = name;
                Apply(so, depth);
                return so;
            }
            try
            {
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException) { return null; }
        }

        // A UI piece (a UI component, or one holding UI parts) is laid out by a RectTransform.
        private static bool IsUi(Type t) => typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(t)
            || Fields(t).Any(f => typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(Element(f.FieldType) ?? f.FieldType));

        // Abstract engine types a prefab holds as their usual concrete kind.
        private static Type Concrete(Type t) => !t.IsAbstract ? t
            : typeof(TMPro.TMP_Text).IsAssignableFrom(t) ? typeof(TMPro.TextMeshProUGUI)
            : typeof(UnityEngine.UI.Graphic).IsAssignableFrom(t) ? typeof(UnityEngine.UI.Image) : null;

        // A component with the siblings a prefab gives it: required abstract ones, and the T of a generic base such as
        // CommandSelectable<Toggle>; then its data and placeholders.
        public static Component AddTo(GameObject go, Type t, int depth)
        {
            // The generic base's T first: a CommandToggle's Toggle is the Selectable it requires.
            var needs = Bases(t).Where(b => b.IsGenericType).SelectMany(b => b.GetGenericArguments()).Where(a => typeof(Component).IsAssignableFrom(a))
                .Concat(t.GetCustomAttributes<RequireComponent>(true).SelectMany(r => new[] { r.m_Type0, r.m_Type1, r.m_Type2 }));
            foreach (var n in needs.Where(n => n != null).Select(Concrete).Where(n => n != null).ToList())
                if (go.GetComponent(n) == null) go.AddComponent(n);
            var c = go.GetComponent(t) ?? go.AddComponent(t);
            Apply(c, depth);
            return c;
        }

        private static IEnumerable<Type> Bases(Type t)
        {
            for (var b = t.BaseType; b != null; b = b.BaseType) yield return b;
        }

        private static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true)
            : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        private static Type Element(Type t)
        {
            var e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return e != null && Serializable(e) && Element(e) == null ? e : null;
        }

        private static bool IsPlain(Type t) => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                                               && !(t.Namespace == "UnityEngine" && t.IsValueType) && Serializable(t) && Element(t) == null;

        // Unity's serializer rules: public or [SerializeField] fields, not readonly or [NonSerialized], of a serializable type.
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                chain.Insert(0, t);
            return chain.SelectMany(t => t.GetFields(Declared)).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType));
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && t.IsDefined(typeof(SerializableAttribute), false)
                   && !typeof(Delegate).IsAssignableFrom(t);
        }
    }

    // I2's Localize component, as a prefab holds it: the text on its object reads the term's translation, on enable and
    // after a language change.
    public sealed class Localize : MonoBehaviour
    {
        public string Term;

        private void OnEnable()
        {
            OnLocalize();
            I2.Loc.LocalizationManager.OnLocalizeEvent += OnLocalize;
        }

        private void OnDisable() => I2.Loc.LocalizationManager.OnLocalizeEvent -= OnLocalize;

        private void OnLocalize() => GetComponent<TMPro.TMP_Text>().text = I2.Loc.LocalizationManager.GetTranslation(Term);
    }

    // Unity's persistent onClick listener, as a prefab holds it: on Awake its Button calls Method (with Argument) on Target.
    public sealed class PersistentCall : MonoBehaviour
    {
        public MonoBehaviour Target;
        public string Method;
        public string Argument;

        private void Awake() => GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            var m = Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .First(x => x.Name == Method && x.GetParameters().Length == (Argument == null ? 0 : 1));
            m.Invoke(Target, Argument == null ? null : new[] { Convert.ChangeType(Argument, m.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
        });
    }
}
