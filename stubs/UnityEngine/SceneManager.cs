// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes registered by the host as builders,
// loaded single or additive on a later frame, AsyncOperation progress held at 0.9 until activation is allowed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action work;
        internal int frame = Time.frameCount;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        internal override bool keepWaiting { get { return !isDone; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal sealed class Data
        {
            public string name;
            public int buildIndex;
            public bool isLoaded;
        }

        internal readonly Data d;
        internal Scene(Data d) { this.d = d; }

        public string name { get { return d?.name; } }
        public int buildIndex { get { return d == null ? -1 : d.buildIndex; } }
        public bool isLoaded { get { return d != null && d.isLoaded; } }
        public bool IsValid() { return d != null; }

        public GameObject[] GetRootGameObjects()
        {
            Data me = d;
            return GameObject.all.Where(g => g && g.transform.parent_ == null && g.home == me && me != null).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.d == b.d; }
        public static bool operator !=(Scene a, Scene b) { return a.d != b.d; }
        public override bool Equals(object o) { return o is Scene s && s.d == d; }
        public override int GetHashCode() { return d == null ? 0 : d.GetHashCode(); }
    }

    public static class SceneManager
    {
        static readonly List<Tuple<string, int, Action>> registered = new List<Tuple<string, int, Action>>();
        static readonly List<Scene.Data> loaded = new List<Scene.Data>();
        static readonly List<AsyncOperation> ops = new List<AsyncOperation>();
        internal static Scene.Data active, building;
        internal static readonly Scene.Data dontDestroy = new Scene.Data { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };

        /// <summary>Host: a scene of the build, made by the builder (every `new GameObject` it makes belongs to the scene).</summary>
        public static void Register(string name, int buildIndex, Action builder)
        {
            // A later registration replaces any earlier one with the same name or the same build
            // index.
            registered.RemoveAll(r => r.Item1 == name || r.Item2 == buildIndex);
            registered.Add(Tuple.Create(name, buildIndex, builder));
        }

        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetActiveScene() { return new Scene(active); }
        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name)); }
        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(loaded.FirstOrDefault(s => s.buildIndex == buildIndex)); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) throw new ArgumentException("SceneManager.SetActiveScene failed; scene is not loaded and therefore cannot be set active");
            active = scene.d;
            return true;
        }

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { Load(registered.FirstOrDefault(r => r.Item1 == name), name, mode); }
        public static void LoadScene(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single) { Load(registered.FirstOrDefault(r => r.Item2 == buildIndex), "#" + buildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) { return Load(registered.FirstOrDefault(r => r.Item1 == name), name, mode); }
        public static AsyncOperation LoadSceneAsync(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return Load(registered.FirstOrDefault(r => r.Item2 == buildIndex), "#" + buildIndex, mode); }

        /// <summary>Its objects are destroyed on the next frame.</summary>
        public static AsyncOperation UnloadSceneAsync(string name) { return UnloadSceneAsync(GetSceneByName(name)); }
        public static AsyncOperation UnloadSceneAsync(int buildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(buildIndex)); }

        /// <summary>
        /// Unlike Unity, which refuses to unload the last loaded scene, this queues the unload of
        /// any loaded scene and leaves no active scene when it was the only one.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            Scene.Data d = scene.d;
            if (d == null) return null;
            return Queue(() => Unload(d));
        }

        static AsyncOperation Load(Tuple<string, int, Action> entry, string asked, LoadSceneMode mode)
        {
            if (entry == null)
            {
                Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return Queue(() => Build(entry, mode));
        }

        static AsyncOperation Queue(Action work)
        {
            var op = new AsyncOperation { work = work };
            ops.Add(op);
            return op;
        }

        /// <summary>Frame loop: an operation asked for in an earlier frame reaches 0.9, and completes once activation is allowed.</summary>
        internal static void Tick()
        {
            foreach (AsyncOperation op in ops.ToList())
            {
                if (op.frame >= Time.frameCount) continue;
                op.progress = 0.9f;
                // A held operation does not stall operations queued after it, unlike Unity, where
                // later scene operations wait behind one whose activation is not allowed.
                if (!op.allowSceneActivation) continue;
                ops.Remove(op);
                op.work();
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void Build(Tuple<string, int, Action> entry, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (Scene.Data s in loaded.ToList()) Unload(s);
            var d = new Scene.Data { name = entry.Item1, buildIndex = entry.Item2 };
            loaded.Add(d);
            if (mode == LoadSceneMode.Single || active == null) active = d;
            building = d;
            GameObject.hold++;
            try
            {
                // An exception from a builder is logged, and the scene still counts as loaded with
                // whatever objects it made before the throw.
                entry.Item3();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building = null;
                d.isLoaded = true;
                GameObject.Release();
            }
        }

        static void Unload(Scene.Data d)
        {
            if (!loaded.Remove(d)) return;
            d.isLoaded = false;
            foreach (GameObject go in new Scene(d).GetRootGameObjects()) go.DestroyTree();
            if (active == d) active = loaded.FirstOrDefault();
        }

        internal static void Clear()
        {
            loaded.Clear();
            ops.Clear();
            active = building = null;
        }
    }
}
