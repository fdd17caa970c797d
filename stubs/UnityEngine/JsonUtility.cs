// Stand-in for the Unity engine (UnityEngine): JsonUtility — fields only, as Unity saves them (public or
// [SerializeField], never properties), enums as numbers; the work is handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj) { return obj == null ? "" : JsonConvert.SerializeObject(obj, settings); }
        /// <summary>
        /// Newtonsoft here also reads a top-level array and builds MonoBehaviour types directly,
        /// where Unity's FromJson throws an ArgumentException in both cases.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }

        class FieldsOnly : DefaultContractResolver
        {
            static readonly AssetName asset = new AssetName();

            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var members = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    members.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(Clone.Serialized));
                return members;
            }

            /// <summary>Like Unity, a class without a parameterless constructor is still made.</summary>
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null && !objectType.IsAbstract) contract.DefaultCreator = () => Clone.New(objectType);
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                Type t = p.PropertyType, item = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(t)) p.Converter = asset;
                else if (item != null && typeof(Object).IsAssignableFrom(item)) p.ItemConverter = asset;
                return p;
            }
        }

        /// <summary>An asset reference is written as its name; a name read back becomes a blank placeholder asset of that name.</summary>
        class AssetName : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            /// <summary>
            /// An asset is written as its name string, where Unity writes an object holding its
            /// instance ID.
            /// </summary>
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { writer.WriteValue((value as Object)?.name); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                string name = reader.TokenType == JsonToken.String ? (string)reader.Value : null;
                if (name == null) JToken.Load(reader);
                if (string.IsNullOrEmpty(name) || objectType.IsAbstract) return null;
                if (objectType == typeof(GameObject)) return GameObject.CreatePrefab(name);
                if (typeof(Component).IsAssignableFrom(objectType)) return GameObject.CreatePrefab(name).AddComponent(objectType);
                var o = (Object)Clone.New(objectType);
                o.name = name;
                return o;
            }
        }
    }
}
