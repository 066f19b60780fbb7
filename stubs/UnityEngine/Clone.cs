// Stand-in for Unity's Instantiate: a deep copy of a GameObject tree with serialized fields copied and references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (src == null)
            {
                Object o = (Object)Create(original.GetType());
                map[original] = o;
                CopyFields(original, o, map);
                o.m_Name = original.m_Name + "(Clone)";
                return o;
            }

            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(src, map, pairs);
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            copy.m_Name = src.m_Name + "(Clone)";

            Transform t = copy.transform, st = src.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            else if (!copy.template) roots.Add(copy);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (worldPositionStays)
            {
                t.position = st.position;
                t.rotation = st.rotation;
            }
            if (copy.activeInHierarchy) Activate(copy);
            return original is Component c ? (Object)map[c] : copy;
        }

        // New objects and components of the copy, made with their constructors; no messages yet.
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(src.m_Name, src.transform is RectTransform, false) { tag = src.tag };
            go.m_Active = src.m_Active;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            for (int i = 1; i < src.components.Count; i++)
            {
                Component from = src.components[i];
                Component to = (Component)Create(from.GetType());
                to.m_GameObject = go;
                go.components.Add(to);
                map[from] = to;
                pairs.Add((from, to));
            }
            foreach (Transform child in src.transform.m_Children)
            {
                Transform ct = CopyTree(child.m_GameObject, map, pairs).transform;
                ct.m_Parent = go.transform;
                go.transform.m_Children.Add(ct);
            }
            return go;
        }

        static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Assembly kind: 0 = .NET, 1 = the game, 2 = a stand-in.
        static readonly Dictionary<Assembly, int> assemblyKinds = new Dictionary<Assembly, int>();
        static int Kind(Type t)
        {
            if (assemblyKinds.TryGetValue(t.Assembly, out int k)) return k;
            string n = t.Assembly.GetName().Name;
            k = n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard" || t.Assembly == typeof(object).Assembly ? 0 : n == "Game" ? 1 : 2;
            return assemblyKinds[t.Assembly] = k;
        }
        static bool IsFramework(Type t) => Kind(t) == 0;
        // Game types follow Unity's rule (public or [SerializeField]); stand-in types copy every field.
        static bool IsStandIn(Type t) => Kind(t) == 2;

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!standIn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))) continue;
                    object v = CopyValue(f.GetValue(from), map);
                    if (v != Skip) f.SetValue(to, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field stays null in the copy, even when its type is a [Serializable] class.
            // Unity's serializer instead fills such a field with a new default instance.
            if (v == null || v is string) return v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            // A reference-type value that was already copied comes back from map. So two fields
            // that share one plain object share one copy here. Unity's serializer instead gives
            // each such field its own copy, unless the field is marked [SerializeReference].
            if (!t.IsValueType && map.TryGetValue(v, out object done)) return done;
            // An array or list of arrays or lists is copied here, element by element. Unity's
            // serializer does not serialize such nested collections.
            if (v is Array a)
            {
                if (a.Rank != 1) return Skip;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(Element(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object e in (IList)v) copy.Add(Element(e, map));
                return copy;
            }
            if (IsFramework(t)) return t.IsValueType ? v : Skip;
            if (t.IsValueType)
            {
                object boxed = RuntimeHelpers.GetObjectValue(v);
                CopyFields(v, boxed, map);
                return boxed;
            }
            if (!IsStandIn(t) && !t.IsDefined(typeof(SerializableAttribute), false)) return Skip;
            object plain = Create(t);
            map[v] = plain;
            CopyFields(v, plain, map);
            return plain;
        }

        static object Element(object e, Dictionary<object, object> map)
        {
            object c = CopyValue(e, map);
            return c == Skip ? null : c;
        }
    }
}
