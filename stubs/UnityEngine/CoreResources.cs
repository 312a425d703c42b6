// Stand-in for UnityEngine.Resources, TextAsset and JsonUtility. Resources reads src/Resources (copied
// beside the build): text assets as files, ScriptableObjects as JSON of their fields, prefabs as JSON
// descriptions (see README), and art as blank placeholders named after their path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from files under RootFolder and reuses a cached one, keyed by type name and
    /// path, while it still tests true. Text assets read the first of .xml, .txt, .json or .bytes
    /// that exists. ScriptableObjects and prefabs come from .json: Prefabs builds the GameObject
    /// tree and its components, then populates their fields through Newtonsoft with
    /// UnityContractResolver. Object references resolve as inline objects, paths within the prefab
    /// being built, or further Resources loads. Prefabs then fills serialized fields left unset,
    /// and any other asset type becomes a placeholder named after its path.
    /// </summary>
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        public static string RootFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>
        /// The asset is loaded synchronously and is already set when this returns, and the request
        /// reports done, whereas Unity loads in the background.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }
        /// <summary>
        /// Unloads nothing here, unlike Unity, which frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        internal static void ClearCache() { cache.Clear(); }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object asset = LoadUncached(path, type);
            if (asset != null) cache[key] = asset;
            return asset;
        }

        private static string FindFile(string path, params string[] extensions)
        {
            return extensions.Select(e => Path.Combine(RootFolder, path + e)).FirstOrDefault(File.Exists);
        }

        private static Object LoadUncached(string path, Type type)
        {
            string json = FindFile(path, ".json");
            if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object) && json == null)
            {
                string file = FindFile(path, ".xml", ".txt", ".json", ".bytes");
                if (file == null) return null;
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (json == null) return null;
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = Path.GetFileName(path);
                Prefabs.Populate(so, JObject.Parse(File.ReadAllText(json)), null);
                Prefabs.Fill(so, (GameObject)null, 0);
                return so;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                if (json == null) return null;
                GameObject prefab = Prefabs.Build(JObject.Parse(File.ReadAllText(json)), Path.GetFileName(path));
                return type == typeof(GameObject) || type == typeof(Object) ? prefab : prefab.GetComponent(type);
            }
            // Other types, such as art, get a blank placeholder named after the path even when no
            // file exists, where Unity's Resources.Load returns null for a missing asset.
            return Prefabs.Placeholder(type, path);
        }
    }

    /// <summary>Builds prefab assets from their JSON descriptions and fills unset engine-object fields with placeholders.</summary>
    internal static class Prefabs
    {
        [ThreadStatic] private static GameObject currentRoot;
        private static Dictionary<string, Type> typesByName;

        internal static Type FindType(string name)
        {
            if (typesByName == null)
            {
                typesByName = new Dictionary<string, Type>();
                foreach (Type t in typeof(Prefabs).Assembly.GetTypes().Where(t => typeof(Object).IsAssignableFrom(t) && !t.IsNested).OrderBy(t => t.Namespace == null ? 0 : 1))
                    if (!typesByName.ContainsKey(t.Name)) typesByName[t.Name] = t;
            }
            return typesByName.TryGetValue(name, out Type found) ? found : typeof(Prefabs).Assembly.GetType(name);
        }

        internal static GameObject Build(JObject description, string defaultName)
        {
            GameObject root = CreateObject(description, defaultName, null);
            GameObject previous = currentRoot;
            currentRoot = root;
            try
            {
                var json = new Dictionary<Component, JObject>();
                PopulateAll(root, description, json);
                foreach (Component c in root.GetComponentsInChildren<Component>(true)) Fill(c, new Owner(c.gameObject), 0, json.TryGetValue(c, out JObject fields) ? fields : null);
            }
            finally { currentRoot = previous; }
            return root;
        }

        private static GameObject CreateObject(JObject d, string defaultName, Transform parent)
        {
            GameObject go = new GameObject((string)d["name"] ?? defaultName, true);
            if (d["layer"] != null) go.layer = LayerMask.NameToLayer((string)d["layer"]);
            if (d["tag"] != null) go.tag = (string)d["tag"];
            if (d["active"] != null) go.activeSelfFlag = (bool)d["active"];
            if (parent != null) go.transform.SetParent(parent, false);
            if (d["components"] is JObject comps)
                foreach (JProperty p in comps.Properties())
                {
                    Type t = FindType(p.Name) ?? throw new InvalidOperationException("Unknown component type " + p.Name);
                    go.AddComponent(t);
                }
            Transform tr = go.transform;
            if (d["position"] != null) tr.localPosition = d["position"].ToObject<Vector3>();
            if (d["rotation"] != null) tr.localRotation = Quaternion.Euler(d["rotation"].ToObject<Vector3>());
            if (d["scale"] != null) tr.localScale = d["scale"].ToObject<Vector3>();
            if (d["children"] is JArray children)
                foreach (JObject child in children) CreateObject(child, "GameObject", tr);
            return go;
        }

        private static void PopulateAll(GameObject go, JObject d, Dictionary<Component, JObject> json)
        {
            if (d["components"] is JObject comps)
                foreach (JProperty p in comps.Properties())
                    if (p.Value is JObject fields && fields.Count > 0)
                    {
                        Component c = go.GetComponent(FindType(p.Name));
                        json[c] = fields;
                        Populate(c, fields, go);
                    }
            if (d["children"] is JArray children)
                for (int i = 0; i < children.Count; i++) PopulateAll(go.transform.GetChild(i).gameObject, (JObject)children[i], json);
        }

        internal static void Populate(object target, JObject fields, GameObject owner)
        {
            JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = new UnityContractResolver(true),
                Converters = { new ObjectReferenceConverter() },
                ObjectCreationHandling = ObjectCreationHandling.Replace
            });
            using (JsonReader reader = fields.CreateReader()) serializer.Populate(reader, target);
        }

        private class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanWrite { get { return false; } }
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType == JsonToken.StartObject)
                {
                    // An inline ScriptableObject, or an inline asset holder (such as a Material with a colour).
                    JObject inline = JObject.Load(reader);
                    Object made = typeof(ScriptableObject).IsAssignableFrom(objectType) ? ScriptableObject.CreateInstance(objectType) : Placeholder(objectType, objectType.Name);
                    Populate(made, inline, null);
                    if (inline["name"] != null) made.name = (string)inline["name"];
                    return made;
                }
                string path = (string)reader.Value;
                if ((objectType == typeof(GameObject) || typeof(Component).IsAssignableFrom(objectType)) && currentRoot != null)
                {
                    Transform t = path == "." ? currentRoot.transform : currentRoot.transform.Find(path);
                    if (t != null) return objectType == typeof(GameObject) ? t.gameObject : (object)t.gameObject.GetComponent(objectType);
                }
                return Resources.Load(path, objectType);
            }
        }

        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract) type = Concrete(type);
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        private static Type Concrete(Type type)
        {
            return typeof(Prefabs).Assembly.GetTypes().Where(t => type.IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.Namespace != null && t.Namespace.StartsWith("UnityEngine") ? 0 : 1).First();
        }

        /// <summary>Every serialized field of the game's own types that holds no engine object gets a blank placeholder:
        /// a child object named after the field (or the child of that name already there), a ScriptableObject, or blank art.
        /// The fields of a nested serializable struct or class go under a child named after that field.</summary>
        internal static void Fill(object target, GameObject owner, int depth)
        {
            Fill(target, owner == null ? null : new Owner(owner), depth, null);
        }

        /// <summary>Where placeholders go: made on first use, so a nested value that needs none adds no object.</summary>
        private class Owner
        {
            private readonly Owner parent;
            private readonly string name;
            private GameObject made;
            public Owner(GameObject made) { this.made = made; }
            public Owner(Owner parent, string name) { this.parent = parent; this.name = name; }
            public GameObject Get()
            {
                if (made == null) made = Child(parent.Get(), name);
                return made;
            }
        }

        private static GameObject Child(GameObject owner, string name)
        {
            Transform existing = owner.transform.Find(name);
            if (existing != null) return existing.gameObject;
            GameObject child = new GameObject(name, owner.isAsset);
            child.transform.SetParent(owner.transform, false);
            return child;
        }

        private static bool IsNested(Type t) { return !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !IsEngine(t) && t.IsDefined(typeof(SerializableAttribute), false); }

        /// <summary>A field that the description sets to null explicitly stays null, as in a prefab.</summary>
        private static void Fill(object target, Owner owner, int depth, JObject json)
        {
            if (depth > 3 || target == null) return;
            foreach (FieldInfo f in Engine.SerializedFields(target.GetType()).Where(f => !IsEngine(f.DeclaringType)))
            {
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                Owner sub = owner == null ? null : new Owner(owner, f.Name);
                JToken given = json?[f.Name];
                if (given != null && given.Type == JTokenType.Null) continue;
                // Empty strings, arrays, Lists and serializable classes match what Unity's
                // serializer gives unset fields. An unset engine-object reference, however, gets a
                // placeholder object or child here, where Unity leaves it null.
                if (value == null || value is Object o && !o)
                {
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(target, Make(ft, f.Name, owner?.Get(), depth));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (!ft.IsAbstract && !ft.IsInterface && !typeof(Delegate).IsAssignableFrom(ft) && (IsNested(ft) || IsEngine(ft)) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object made = Activator.CreateInstance(ft);
                        f.SetValue(target, made);
                        if (!IsEngine(ft)) Fill(made, sub, depth + 1, null);
                    }
                }
                else if (value is IList list && !(value is Object))
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        object item = list[i];
                        if (item == null || !IsNested(item.GetType())) continue;
                        Fill(item, owner == null ? null : new Owner(owner, f.Name + i), depth + 1, (given as JArray)?[i] as JObject);
                        if (item.GetType().IsValueType) list[i] = item;
                    }
                }
                else if (IsNested(ft))
                {
                    Fill(value, sub, depth + 1, given as JObject);
                    if (ft.IsValueType) f.SetValue(target, value);
                }
            }
        }

        private static bool IsEngine(Type t) { return t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("TMPro")); }

        private static Object Make(Type type, string name, GameObject owner, int depth)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type.IsAbstract ? Concrete(type) : type);
                so.name = name;
                Fill(so, (Owner)null, depth + 1, null);
                return so;
            }
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return Placeholder(type, name);
            GameObject child = owner == null ? new GameObject(name, true) : Child(owner, name);
            if (type == typeof(GameObject)) return child;
            if (typeof(Transform).IsAssignableFrom(type)) return child.AddComponent(type);
            Component c = child.GetComponent(type);
            if (c == null)
            {
                c = child.AddComponent(type.IsAbstract ? Concrete(type) : type);
                Fill(c, new Owner(child), depth + 1, null);
            }
            return c;
        }
    }

    /// <summary>Unity's serialization rule for Newtonsoft: public and [SerializeField] fields; for the engine's
    /// own classes (prefab values only) also their settable public properties.</summary>
    internal class UnityContractResolver : DefaultContractResolver
    {
        private readonly bool engineProperties;
        public UnityContractResolver(bool engineProperties) { this.engineProperties = engineProperties; }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("TMPro"));
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsDefined(typeof(JsonIgnoreAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !members.Any(m => m.Name == f.Name))
                        members.Add(f);
                if (engine && engineProperties && !t.IsValueType)
                    foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (p.CanWrite && p.SetMethod.IsPublic && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(JsonIgnoreAttribute), false) && !members.Any(m => m.Name == p.Name))
                            members.Add(p);
            }
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty p = base.CreateProperty(member, memberSerialization);
            p.Readable = true;
            p.Writable = true;
            return p;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract contract = base.CreateObjectContract(objectType);
            if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                contract.DefaultCreator = () => objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(objectType, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
            return contract;
        }
    }

    /// <summary>
    /// Built on Newtonsoft, so unlike Unity's JsonUtility this also handles top-level arrays and
    /// primitives and writes Dictionary fields, which Unity's serializer skips.
    /// </summary>
    public static class JsonUtility
    {
        private static JsonSerializerSettings Settings(bool pretty)
        {
            return new JsonSerializerSettings
            {
                ContractResolver = new UnityContractResolver(false),
                Formatting = pretty ? Formatting.Indented : Formatting.None,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };
        }
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonConvert.SerializeObject(obj, Settings(prettyPrint)); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, Settings(false)); }
        public static object FromJson(string json, Type type) { return JsonConvert.DeserializeObject(json, type, Settings(false)); }
    }
}
