// Stand-in for UnityEngine.Resources (Unity engine): assets read from
// Application.dataPath + "/Resources", found by path without extension. A .prefab file gives a
// blank GameObject named after it, an .ogg an AudioClip, a .txt/.json a TextAsset, and a .json
// file asked for as a ScriptableObject type an instance of it filled from the JSON (object
// references given as Resources paths). Loaded assets are cached per file and kind.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();

        static Resources()
        {
            Host.Reset += () => _cache.Clear();
        }

        private static string Root => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal))
            {
                Type kind = Path.GetFileNameWithoutExtension(file) == name ? KindOf(file, type) : null;
                if (kind == null || !type.IsAssignableFrom(kind)) continue;
                if (_cache.TryGetValue((file, kind), out Object cached) && cached != null) return cached;
                return Make(file, kind);
            }
            return null;
        }

        /// <summary>Every asset of type T in the folder and its subfolders, by path.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/'))
                .Distinct().OrderBy(p => p, StringComparer.Ordinal)
                .Select(Load<T>).Where(a => a != null).ToArray();
        }

        private static Type KindOf(string file, Type type)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": return typeof(GameObject);
                case ".ogg": return typeof(AudioClip);
                // A .json file becomes the requested ScriptableObject type when one is asked for;
                // in Unity a .json file under Resources only ever loads as a TextAsset.
                case ".json": return IsAssetType(type) ? type : typeof(TextAsset);
                case ".txt": return typeof(TextAsset);
                default: return null;
            }
        }

        private static bool IsAssetType(Type type) => typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract;

        private static Object Make(string file, Type kind)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            // The .prefab file itself is never read: the asset is an empty prefab named after the
            // file, whereas Unity gives the saved hierarchy with its components.
            if (kind == typeof(GameObject)) asset = Host.NewPrefab(name);
            else if (kind == typeof(AudioClip)) asset = new AudioClip(name);
            else if (kind == typeof(TextAsset)) asset = new TextAsset(File.ReadAllBytes(file));
            else asset = ScriptableObject.CreateInstance(kind);
            asset.name = name;
            // Cached before filling, so an asset that refers back to itself gets itself.
            _cache[(file, kind)] = asset;
            if (asset is ScriptableObject)
            {
                using JsonDocument json = JsonDocument.Parse(File.ReadAllText(file));
                // The fields are filled only after CreateInstance has already run Awake and
                // OnEnable, so those see default field values, whereas Unity deserializes a loaded
                // asset before calling them.
                Fill(asset, json.RootElement);
            }
            return asset;
        }

        /// <summary>Sets the public and [SerializeField] fields named in the JSON object.</summary>
        private static void Fill(object target, JsonElement json)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized
                        && json.TryGetProperty(field.Name, out JsonElement value))
                        field.SetValue(target, Convert(value, field.FieldType));
                }
            }
        }

        private static object Convert(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) return Load(json.GetString(), type);
            if (type.IsEnum)
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)) return json.Deserialize(type);
            if (type.IsArray)
            {
                var items = json.EnumerateArray().Select(e => Convert(e, type.GetElementType())).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            object result = Activator.CreateInstance(type, true);
            if (result is IList list && type.IsGenericType)
                foreach (JsonElement e in json.EnumerateArray()) list.Add(Convert(e, type.GetGenericArguments()[0]));
            else
                Fill(result, json);
            return result;
        }
    }
}
