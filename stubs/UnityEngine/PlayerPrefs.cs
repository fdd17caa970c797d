// Stand-in for the Unity engine (UnityEngine): PlayerPrefs — kept in PlayerPrefs.json in the persistent data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                return values ?? (values = File.Exists(File_)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(File_))
                    : new Dictionary<string, string>());
            }
        }

        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Writes all keys as one JSON file, unlike Unity, which keeps prefs in a platform store
        /// such as the Windows registry.
        /// </summary>
        public static void Save() { File.WriteAllText(File_, JsonConvert.SerializeObject(Values)); }
    }
}
