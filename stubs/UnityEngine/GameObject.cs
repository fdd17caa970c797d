// Stand-in for the Unity engine (UnityEngine): GameObject — components, active state, tags and layers,
// scene membership, prefabs (roots outside every scene that never get callbacks).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        /// <summary>While above zero (a scene being built, a copy being made) new objects wait for their Awake.</summary>
        internal static int hold;
        internal static readonly List<GameObject> waiting = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal Scene.Data home;
        internal bool prefab, pending, active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        /// <summary>A new root in the scene being built, else in the active scene.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            home = SceneManager.building ?? SceneManager.active;
            all.Add(this);
            if (hold > 0)
            {
                pending = true;
                waiting.Add(this);
            }
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        /// <summary>A prefab root: outside every scene, found by nothing, given no callbacks; Instantiate makes live copies.</summary>
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            var go = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
            go.MarkAsPrefab();
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) go.AddComponent(t);
            return go;
        }

        /// <summary>Turns this root (built while a scene builder runs, before any callback) into a prefab.</summary>
        public void MarkAsPrefab()
        {
            prefab = true;
            home = null;
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { return new Scene(transform.root.gameObject.home); } }
        internal bool IsPrefab { get { return transform.root.gameObject.prefab; } }
        public bool activeSelf { get { return active; } }

        /// <summary>False for prefabs, which live in no scene.</summary>
        public bool activeInHierarchy { get { return Shown && !destroyed && !IsPrefab; } }
        internal bool Shown { get { return active && (transform.parent_ == null || transform.parent_.gameObject.Shown); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Refresh();
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        internal void Attach(Transform t)
        {
            t.go = this;
            if (transform == null) components.Insert(0, t);
            else components[0] = t;
            transform = t;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) transform.BecomeRect();
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                MonoBehaviour.all.Add(mb);
                mb.Sync();
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        /// <summary>By class name (short or full, as Type.ToString writes it).</summary>
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree().Where(g => includeInactive || g.Shown).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent_)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { Send(methodName, null, false); }

        /// <summary>Calls the named method (with the value, or without an argument) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value) { Send(methodName, value, true); }

        void Send(string methodName, object value, bool withArg)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) mb.Call(methodName, value, withArg);
        }

        /// <summary>This object and all below it, parents first.</summary>
        internal List<GameObject> Tree()
        {
            var list = new List<GameObject>();
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                list.Add(g);
                for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push(g.transform.children[i].gameObject);
            }
            return list;
        }

        /// <summary>Brings every behaviour below here up to date with the active state (Awake, OnEnable, OnDisable).</summary>
        internal void Refresh()
        {
            foreach (GameObject g in Tree())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) mb.Sync();
        }

        /// <summary>Ends a hold: objects made during it get their Awake/OnEnable, in the order they were made.</summary>
        internal static void Release()
        {
            if (--hold > 0) return;
            List<GameObject> list = waiting.ToList();
            waiting.Clear();
            foreach (GameObject g in list) g.pending = false;
            foreach (GameObject g in list)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) mb.Sync();
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.Gone(true);
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            List<GameObject> tree = Tree();
            var behaviours = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour mb in behaviours) mb.Gone(false);
            foreach (MonoBehaviour mb in behaviours) mb.Gone(true);
            transform.parent_?.children.Remove(transform);
            transform.parent_ = null;
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }
    }
}
