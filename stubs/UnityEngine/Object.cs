// Stand-in for the Unity engine (UnityEngine): Object — names, null-equality of destroyed objects,
// Instantiate as a deep copy of an object tree, Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone.Make(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone.Make(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone.Make(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone.Make(original, null, false, Tuple.Create(position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone.Make(original, parent, false, Tuple.Create(position, rotation)); }

        /// <summary>Destroys at the end of the frame (or t seconds later); until then the object still lives.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) EngineLoop.destroys.Add(Tuple.Create(obj, Time.now + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) c.go.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object moves its whole root out of its scene here; Unity logs a warning for
            // an object that is not a root and leaves it where it is.
            if (go) go.transform.root.gameObject.home = SceneManager.dontDestroy;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>Objects of the type on active objects of the loaded scenes (never prefabs).</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.all.ToList())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }
    }

    /// <summary>Marks engine fields that a copy never takes over (hierarchy links, life-cycle state).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCopyAttribute : Attribute { }

    /// <summary>
    /// The deep copy behind Instantiate: serialized fields are copied (all fields of engine types),
    /// references into the copied tree point into the copy, plain [Serializable] data is copied by value.
    /// </summary>
    internal class Clone
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        internal static Object Make(Object original, Transform parent, bool stays, Tuple<Vector3, Quaternion> at)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var clone = new Clone();
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)New(original.GetType());
                clone.map[original] = copy;
                clone.CopyFields(original, copy);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject.hold++;
            try
            {
                var pairs = new List<Tuple<Component, Component>>();
                GameObject root = clone.Tree(src, null, pairs);
                foreach (var p in pairs) clone.CopyFields(p.Item1, p.Item2);
                root.name = src.name + "(Clone)";
                Transform t = root.transform;
                if (at != null)
                {
                    t.SetParent(parent, false);
                    t.position = at.Item1;
                    t.rotation = at.Item2;
                }
                else if (parent != null) t.SetParent(parent, stays);
                else
                {
                    t.localPosition = src.transform.position;
                    t.localRotation = src.transform.rotation;
                }
            }
            finally
            {
                GameObject.Release();
            }
            return (Object)clone.map[original];
        }

        GameObject Tree(GameObject src, Transform parent, List<Tuple<Component, Component>> pairs)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = src.tag;
            go.layer = src.layer;
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add(Tuple.Create(src.components[0], go.components[0]));
            if (parent != null)
            {
                go.transform.parent_ = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in src.components.Skip(1))
            {
                var n = (Component)New(c.GetType());
                n.go = go;
                go.components.Add(n);
                if (n is MonoBehaviour mb) MonoBehaviour.all.Add(mb);
                map[c] = n;
                pairs.Add(Tuple.Create(c, n));
            }
            foreach (Transform child in src.transform.children) Tree(child.gameObject, go.transform, pairs);
            return go;
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        static bool Engine(Type t) { return t.Assembly == engine && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        /// <summary>Unity's rule for a field it saves: public or [SerializeField], not readonly/[NonSerialized], of a savable type.</summary>
        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                && Savable(f.FieldType);
        }

        static bool Savable(Type t)
        {
            if (t.IsArray) return Savable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Savable(t.GetGenericArguments()[0]);
            // Any struct passes here, where Unity saves a custom struct only if it is marked
            // [Serializable]; nested lists and arrays of arrays also pass, which Unity never
            // saves.
            return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t);
        }

        static bool Plain(Type t)
        {
            return !typeof(Delegate).IsAssignableFrom(t) && (Engine(t) || !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && t.Assembly != typeof(object).Assembly && !t.Assembly.GetName().Name.StartsWith("System"));
        }

        void CopyFields(object src, object dst)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool all = Engine(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NoCopyAttribute)) || !all && !Serialized(f)) continue;
                    f.SetValue(dst, Copy(f.GetValue(src)));
                }
            }
        }

        object Copy(object v)
        {
            // A null field stays null; Unity's copy holds a new default instance where a saved
            // field of a plain [Serializable] class was null.
            if (v == null) return null;
            Type t = v.GetType();
            // A struct is passed over as it stands, so a list inside one stays shared with the
            // original; Unity's copy, made by saving and loading, gives the clone its own.
            if (v is Object || t.IsValueType || v is string) return map.TryGetValue(v, out object m) ? m : v;
            if (v is Delegate d) return Remap(d);
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i)), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(Copy(e));
                return nl;
            }
            if (!Plain(t)) return v;
            // Fields that share one plain object in the original share its single copy; Unity
            // saves such classes by value, so each field would get its own.
            if (map.TryGetValue(v, out object done)) return done;
            object c = New(t);
            map[v] = c;
            CopyFields(v, c);
            return c;
        }

        Delegate Remap(Delegate d)
        {
            Delegate r = null;
            foreach (Delegate x in d.GetInvocationList())
            {
                object to = x.Target != null && map.TryGetValue(x.Target, out object m) ? m : null;
                r = Delegate.Combine(r, to == null ? x : Delegate.CreateDelegate(x.GetType(), to, x.Method));
            }
            return r;
        }
    }
}
