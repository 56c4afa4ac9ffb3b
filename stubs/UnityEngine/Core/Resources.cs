// Stand-in for the Unity engine: Resources, read from Resources/<path>.json beside the running code, else blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static partial class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        private static readonly JsonSerializer _json = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new ObjectConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            path = path.Trim('/');
            if (!_cache.TryGetValue(path, out Object main) || !main)
            {
                string file = Path.Combine(Root, path + ".json");
                // A missing file still yields a blank placeholder of the requested type here,
                // whereas Unity's Resources.Load returns null for a path it cannot find.
                Object made = File.Exists(file) ? FromJson(JObject.Parse(File.ReadAllText(file)), type, Path.GetFileName(path)) : Blank(type, Path.GetFileName(path), null);
                main = made is Component c ? c.gameObject : made;
                _cache[path] = main;
            }
            if (type.IsInstanceOfType(main))
            {
                return main;
            }
            return main is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Root, path.Trim('/'));
            if (!Directory.Exists(dir))
            {
                return new Object[0];
            }
            return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.GetRelativePath(Root, f).Replace('\\', '/').Replace(".json", ""), type))
                .Where(o => o && type.IsInstanceOfType(o)).ToArray();
        }

        // A file may name its type with "$type" (a full type name); a component type gives a prefab carrying it,
        // on a rect transform when the file says "$ui": true.
        private static Object FromJson(JObject json, Type type, string name)
        {
            string typeName = (string)json["$type"];
            json.Remove("$type");
            Type actual = typeName == null ? type : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
            if (actual == null)
            {
                Debug.LogError("Resources: unknown type " + typeName);
                return null;
            }
            return type.IsAssignableFrom(actual) || (type == typeof(GameObject) && typeof(Component).IsAssignableFrom(actual)) ? Blank(actual, name, json) : null;
        }

        internal static Object Blank(Type type, string name, JObject json)
        {
            Object made;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return ScriptableObject.Create(type, so =>
                {
                    so.name = name;
                    Populate(so, json);
                });
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                made = new GameObject(name, true);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                var prefab = new GameObject(name, true);
                // A UI prefab ("$ui": true) stands on a rect transform, as the editor makes it.
                if (json != null && json.Remove("$ui"))
                {
                    prefab.AddComponent<RectTransform>();
                }
                made = prefab.AddComponent(type);
            }
            else if (!type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                made = (Object)Activator.CreateInstance(type, true);
            }
            else
            {
                return null;
            }
            made.name = name;
            Populate(made, json);
            return made;
        }

        private static void Populate(object target, JObject json)
        {
            if (json != null)
            {
                using (JsonReader reader = json.CreateReader())
                {
                    _json.Populate(reader, target);
                }
                (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            }
        }

        // Reads the fields Unity would serialize: public or [SerializeField] fields of the game's types.
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if (objectType.Assembly == typeof(Object).Assembly || !objectType.IsClass && !objectType.IsValueType || objectType.IsPrimitive)
                {
                    return base.GetSerializableMembers(objectType);
                }
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                }
                return members.Count > 0 || objectType.GetProperties().Length == 0 ? members : base.GetSerializableMembers(objectType);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo)
                {
                    p.Readable = true;
                    p.Writable = true;
                }
                return p;
            }
        }

        // An engine object in a file is either a resource path (a string) or the object's own fields.
        private sealed class ObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override bool CanWrite => false;

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                switch (token.Type)
                {
                    case JTokenType.String:
                        return Load((string)token, objectType);
                    case JTokenType.Object:
                        Object made = FromJson((JObject)token, objectType, objectType.Name);
                        return made is Component c && !objectType.IsInstanceOfType(made) ? c.gameObject : made;
                    default:
                        return null;
                }
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
