// Stand-in for Unity's Resources and TextAsset: prefabs come from Engine.Prefabs, text from <app>/Resources/<path>.(csv|txt|json|bytes), other assets are blank placeholders named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string text, byte[] bytes) { this.text = text; this.bytes = bytes; }
        public string text { get; }
        public byte[] bytes { get; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type;
            if (!cache.TryGetValue(key, out var o)) cache[key] = o = Make(path, type == typeof(Object) ? null : type);
            return o;
        }
        /// <summary>
        /// This returns an operation that is already done and frees nothing; Unity's call unloads
        /// assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        static Object Make(string path, Type type)
        {
            if (type == null && Engine.Prefabs.ContainsKey(path)) return Prefab(path);
            if (type == null || type == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".csv", ".txt", ".json", ".bytes" })
                {
                    string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllText(f), File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
                }
                if (type != null) return null;
            }
            if (type == null || type == typeof(GameObject)) return Prefab(path);
            if (typeof(Component).IsAssignableFrom(type)) return Engine.Asset(path).Add(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var o = (Object)(ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type));
            o.name = path;
            return o;
        }

        static GameObject Prefab(string path)
        {
            // A missing prefab gives an empty GameObject and a warning here, where Unity's
            // Resources.Load returns null.
            if (!Engine.Prefabs.ContainsKey(path)) Console.Error.WriteLine("Warning: no prefab '" + path + "' in Engine.Prefabs; an empty one is used");
            var go = Engine.Asset(path.Substring(path.LastIndexOf('/') + 1));
            go.path = path;
            return go;
        }
    }
}
