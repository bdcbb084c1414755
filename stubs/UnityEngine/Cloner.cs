// Stand-in for Unity's Instantiate: copies an object, or a whole hierarchy with its components, the way Unity
// serializes them (public and [SerializeField] fields of scripts, every field of the engine's own components),
// with references that point inside the copied hierarchy moved to the copy. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                CloneTree(c.gameObject, position, rotation, parent, map);
                return map[c];
            }
            if (original is GameObject go) return CloneTree(go, position, rotation, parent, new Dictionary<Object, Object>());
            if (original is Material m) return new Material(m) { name = m.name + "(Clone)" };
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject original, Vector3? position, Quaternion? rotation, Transform parent, Dictionary<Object, Object> map)
        {
            var root = Build(original, map);
            root.name = original.name + "(Clone)";
            foreach (var kv in map)
            {
                if (kv.Key is Behaviour b) ((Behaviour)kv.Value).enabledSelf = b.enabledSelf;
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
            }
            root.transform.Link(parent);
            // With a parent and no position given, the clone is put at the original's world
            // position and rotation here; Unity's Instantiate(original, parent) keeps the
            // original's local position and rotation under the new parent instead.
            root.transform.position = position ?? original.transform.position;
            root.transform.rotation = rotation ?? original.transform.rotation;
            Host.Refresh(root);
            return root;
        }

        static GameObject Build(GameObject original, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag };
            go.active = original.active;
            map[original] = go;
            Transform from = original.transform, to = go.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (var c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in from.children) Build(child.gameObject, map).transform.Link(to);
            return go;
        }

        static bool IsEngine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = CopyValue(f.GetValue(src), engine, map);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, bool engine, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var type = v.GetType();
            if (type.IsValueType || v is string) return v;
            if (v is Array arr)
            {
                // An array or List in a script whose elements are classes Unity does not serialize
                // is still copied here, to one of the same length with those elements null; Unity
                // skips such a field, so its copy keeps what its constructor made.
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = CopyValue(arr.GetValue(i), engine, map);
                    if (e != Skip) copy.SetValue(e, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v)
                {
                    object e = CopyValue(item, engine, map);
                    list.Add(e == Skip ? null : e);
                }
                return list;
            }
            if (type.IsSerializable)
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map);
                return copy;
            }
            // Unity does not serialize other classes of a script: the copy keeps what its constructor made.
            return engine ? v : Skip;
        }
    }
}
