// Stand-in for Unity's Object.Instantiate: copies a GameObject hierarchy (components, serialized fields, children),
// re-pointing references inside the copied hierarchy to the copies; ScriptableObjects and other objects are copied
// field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Lifecycle.BeginBatch();
            try
            {
                var root = CopyTree(sourceGo, map);
                root.name = sourceGo.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
                var t = root.transform;
                var st = sourceGo.transform;
                // A copy starts where the original sits in world space, or in local space under the given parent.
                if (parent != null)
                {
                    t.SetParent(parent, false);
                    if (worldPositionStays || place.HasValue)
                    {
                        t.position = place?.pos ?? st.position;
                        t.rotation = place?.rot ?? st.rotation;
                    }
                }
                else
                {
                    t.position = place?.pos ?? st.position;
                    t.rotation = place?.rot ?? st.rotation;
                }
                foreach (var pair in map)
                    if (pair.Value is ISerializationCallbackReceiver r) Guard(r.OnAfterDeserialize);
                if (root.activeInHierarchy) Lifecycle.HierarchyActiveChanged(root, true);
            }
            finally
            {
                Lifecycle.EndBatch();
            }
            return map[original];
        }

        private static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, hideFlags = src.hideFlags };
            go._activeSelf = src._activeSelf;
            map[src] = go;
            if (src._transform is RectTransform srt) ((RectTransform)go.AddComponent(typeof(RectTransform))).CopyRectFrom(srt);
            var t = go._transform;
            map[src._transform] = t;
            t.localPosition = src._transform.localPosition;
            t.localRotation = src._transform.localRotation;
            t.localScale = src._transform.localScale;
            foreach (var c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                (c as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                var copy = Lifecycle.CreateComponent(c.GetType(), go);
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src._transform._children)
            {
                var cg = CopyTree(child.gameObject, map);
                cg._transform.SetParent(t, false);
            }
            return go;
        }

        private static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject)
            {
                (original as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                (copy as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                Lifecycle.ScriptableCreated((ScriptableObject)copy);
                return copy;
            }
            copy = (Object)MemberwiseCloneMethod.Invoke(original, null);
            copy.ResetIdentity();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Serialized fields only; the copy keeps its constructor values for the rest (as Unity's deserializer does).
        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields.Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
            }
            var t = v.GetType();
            // Past ten levels of nesting, a value is returned as is, so the copy shares that
            // object with the source. Unity's serializer instead stops at its depth limit of ten
            // and does not carry the deeper data over.
            if (t.IsPrimitive || t.IsEnum || depth > 10) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            if (t.Namespace == "UnityEngine" && t.IsValueType) return v;
            if (!SerializedFields.IsSerializable(t)) return v;
            var obj = t.IsValueType ? Activator.CreateInstance(t) : CreateOrBlank(t);
            foreach (var f in SerializedFields.Fields(t)) f.SetValue(obj, CopyValue(f.GetValue(v), map, depth + 1));
            return obj;
        }

        private static object CreateOrBlank(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }
    }
}
