// Stand-in for the Unity engine (UnityEngine): ScriptableObject assets and Resources.Load, which reads
// Resources/NAME.json beside the program into the ScriptableObject class named NAME.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// Only constructs the instance, non-public constructors included; Unity would also send
        /// Awake and OnEnable to a new ScriptableObject, but this stub calls neither.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>The asset at the path (one instance per path), or null when there is no such file.</summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset) && asset) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string typeName = Path.GetFileName(path);
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(t => typeof(ScriptableObject).IsAssignableFrom(t) && (t.FullName == typeName || t.Name == typeName));
            if (type == null)
            {
                Debug.LogError("Resources: no ScriptableObject class named " + typeName);
                return null;
            }
            ScriptableObject so = ScriptableObject.CreateInstance(type);
            so.name = typeName;
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            return loaded[path] = so;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        static IEnumerable<Type> Types(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
