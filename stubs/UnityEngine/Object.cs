// Stand-in for Unity's UnityEngine.Object: names, Unity's null rules, Instantiate (hierarchy clone with
// serialized fields copied), Destroy, DontDestroyOnLoad, FindObject(s)OfType; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int instanceId = ++nextId;
        internal bool IsDestroyed;
        internal bool doomed;       // Destroy called, takes effect at the end of the frame
        internal bool destroying;   // OnDisable/OnDestroy of its destruction are running
        internal string objName = "";

        public string name
        {
            get => this is Component c ? (c.gameObject is null ? "" : c.gameObject.objName) : objName;
            set { if (this is Component c) { if (!(c.gameObject is null)) c.gameObject.objName = value; } else objName = value; }
        }
        public int GetInstanceID() => instanceId;

        static bool Alive(Object o) => !(o is null) && !o.IsDestroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : (o is null && !Alive(this));
        public override int GetHashCode() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (t > 0f) Engine.DestroyLater(obj, t); else Engine.DestroyAtEndOfFrame(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            // A child object or its component marks its root for keeping here; Unity only logs a
            // warning for an object that is not a root and leaves it to be unloaded.
            go.transform.root.gameObject.keepOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => FindAll<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll<T>().ToArray();

        // Active scene objects (and their components, enabled or not) in creation order.
        static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (Component c in go.components.ToArray())
                    if (c is T t && !c.IsDestroyed) yield return t;
            }
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object
        {
            T clone = (T)Clone(original);
            Transform src = Root(original)?.transform, dst = Root(clone)?.transform;
            if (src != null && dst != null) { dst.position = src.position; dst.rotation = src.rotation; }
            Engine.Activate(clone);
            return clone;
        }
        // The clone keeps the original's local values under the parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T clone = (T)Clone(original);
            Transform dst = Root(clone)?.transform;
            if (dst != null) dst.SetParentRaw(parent, false);
            Engine.Activate(clone);
            return clone;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = (T)Clone(original);
            Transform dst = Root(clone)?.transform;
            if (dst != null) { dst.position = position; dst.rotation = rotation; }
            Engine.Activate(clone);
            return clone;
        }

        static GameObject Root(Object o) => o as GameObject ?? (o as Component)?.gameObject;

        // Clones o's GameObject hierarchy (or a plain Object); no callbacks yet (Engine.Activate runs them).
        internal static Object Clone(Object original)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = Root(original);
            if (root is null)
            {
                // A plain Object is copied field by field here, with all fields and shared
                // references included; Unity builds the copy from the serialized fields only.
                var copy = (Object)original.MemberwiseClone();
                copy.instanceId = ++nextId;
                copy.objName = original.objName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject rootClone = CloneTree(root, null, map, pairs);
            rootClone.objName = root.objName + "(Clone)";
            foreach (var (from, to) in pairs) { Serialization.CopyComponent(from, to, map); Serialization.FillDefaults(to); }
            foreach (var (_, to) in pairs) Engine.Added(to);
            return original is GameObject ? rootClone : (Object)map[original];
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.objName, src.transform is RectTransform);
            map[src] = go;
            go.layer = src.layer; go.tag = src.tag; go.activeSelfRaw = src.activeSelf;
            Transform st = src.transform, dt = go.transform;
            map[st] = dt;
            if (parent != null) dt.SetParentRaw(parent, false);
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.IsDestroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, dt, map, pairs);
            return go;
        }
    }

    // Unity's serialization rules, shared by Instantiate (field copy) and JsonUtility.
    internal static class Serialization
    {
        internal const int MaxDepth = 10;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> componentCache = new Dictionary<Type, FieldInfo[]>();

        static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        // Serialized fields of t: public ones not [NonSerialized] and [SerializeField] private ones, base classes first.
        internal static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out FieldInfo[] fs)) return fs;
            var chain = new List<Type>();
            for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType) && !IsEngineBase(b); b = b.BaseType) chain.Insert(0, b);
            return fieldCache[t] = chain.SelectMany(b => b.GetFields(Declared).Where(IsSerializedField)).ToArray();
        }

        // Fields Instantiate copies: Unity's rule on the game's classes, every field (not [NonSerialized]) of a stand-in's class.
        static FieldInfo[] ComponentFields(Type t)
        {
            if (componentCache.TryGetValue(t, out FieldInfo[] fs)) return fs;
            var chain = new List<Type>();
            for (Type b = t; b != null && !IsEngineBase(b); b = b.BaseType) chain.Insert(0, b);
            return componentCache[t] = chain.SelectMany(b => b.GetFields(Declared)
                .Where(f => b.Assembly == stubs ? !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) : IsSerializedField(f) && IsSerializableType(f.FieldType))).ToArray();
        }
        static bool IsEngineBase(Type b) =>
            b == typeof(Object) || b == typeof(Component) || b == typeof(Behaviour) || b == typeof(MonoBehaviour) || b == typeof(Transform);

        internal static Type ElementType(Type t) =>
            t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null)
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && IsSerializableType(e);
            if (t.Assembly == typeof(object).Assembly || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == stubs);
        }

        internal static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        internal static object MakeList(Type listType, Type e, IList<object> items)
        {
            if (listType.IsArray)
            {
                Array a = Array.CreateInstance(e, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            var list = (IList)Activator.CreateInstance(listType);
            foreach (object x in items) list.Add(x);
            return list;
        }

        // Instantiate: copies what Unity would serialize from one component to its clone.
        internal static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb && to is Behaviour tb) tb.enabledRaw = fb.enabledRaw;
            foreach (FieldInfo f in ComponentFields(from.GetType()))
                f.SetValue(to, Copy(f.FieldType, f.GetValue(from), map, 1));
        }

        // Unity never leaves a serialized string, array, List or [Serializable] class field null: a new component
        // (AddComponent, a clone) gets "", empty collections and new instances there, as a fresh script in the editor.
        internal static void FillDefaults(object obj, int depth = 0)
        {
            if (depth >= MaxDepth) return;
            IEnumerable<FieldInfo> fields = obj is Component ? ComponentFields(obj.GetType()).Where(f => f.DeclaringType.Assembly != stubs) : Fields(obj.GetType());
            foreach (FieldInfo f in fields)
            {
                Type t = f.FieldType;
                if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t) || !IsSerializableType(t) || t.Assembly == stubs && t.IsValueType) continue;
                object v = f.GetValue(obj);
                if (v == null)
                {
                    v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
                    f.SetValue(obj, v);
                }
                if (t == typeof(string) || ElementType(t) != null) continue;
                FillDefaults(v, depth + 1);
                if (t.IsValueType) f.SetValue(obj, v);   // v is a boxed copy
            }
        }

        // A value as its clone sees it: Objects remapped into the clone, serializable classes, structs,
        // arrays and lists copied deep; anything else (a stand-in's own state) kept as the same reference.
        static object Copy(Type t, object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type e = ElementType(t);
            if (e != null && v is IList list)
                return MakeList(t, e, list.Cast<object>().Select(x => Copy(e, x, map, depth + 1)).ToList());
            if (depth >= MaxDepth || !IsSerializableType(t) || t.Assembly == stubs && t.IsValueType) return v;
            object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);   // a boxed struct is already a copy
            foreach (FieldInfo f in Fields(t))
                if (IsSerializableType(f.FieldType)) f.SetValue(copy, Copy(f.FieldType, f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
