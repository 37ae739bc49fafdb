// Stand-in for the Unity engine: Resources (files in a Resources folder beside the assemblies)
// and JsonUtility (handed on to Newtonsoft.Json, keyed by field name as Unity does).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Root { get; set; } =
            Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources");

        /// <summary>
        /// A Sprite is read from path.png and a ScriptableObject from path.json; a missing file
        /// gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path.Replace('\\', '/'));
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
                return File.Exists(file + ".json") ? (T)JsonUtility.FromJson(File.ReadAllText(file + ".json"), typeof(T)) : null;
            if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
                return (T)(Object)new Sprite { name = Path.GetFileName(file) };
            return null;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver()
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                return JsonConvert.DeserializeObject(json, type, settings);
            }
            catch (JsonException e)
            {
                // Unity reports text that is not JSON as an ArgumentException.
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        /// <summary>
        /// Public fields that are not read-only, and fields marked SerializeField, under the
        /// field's own name; properties and other serializers' attributes are ignored.
        /// </summary>
        private class FieldResolver : DefaultContractResolver
        {
            protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                return objectType.GetFields(flags)
                    .Where(f => f.IsPublic && !f.IsInitOnly || f.IsDefined(typeof(SerializeField)))
                    .Cast<MemberInfo>()
                    .ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = member.Name;
                property.Readable = property.Writable = true;
                return property;
            }
        }
    }
}
