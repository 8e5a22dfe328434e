// Stand-in for Unity's PlayerPrefs: typed values in memory, kept in <GAME_DATA_DIR>/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions opts = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static Store store;
        static bool dirty;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store S
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), opts) : new Store();
                return store;
            }
        }

        static void Put<T>(Dictionary<string, T> map, string key, T value)
        {
            DeleteKey(key);
            map[key] = value;
            dirty = true;
        }

        public static int GetInt(string key, int defaultValue = 0) => S.Int.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => S.Float.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.String.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Put(S.Int, key, value);
        public static void SetFloat(string key, float value) => Put(S.Float, key, value);
        public static void SetString(string key, string value) => Put(S.String, key, value);
        public static bool HasKey(string key) => S.Int.ContainsKey(key) || S.Float.ContainsKey(key) || S.String.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (S.Int.Remove(key) | S.Float.Remove(key) | S.String.Remove(key)) dirty = true;
        }

        public static void DeleteAll() { store = new Store(); dirty = true; }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(S, opts));
            dirty = false;
        }

        // Writes only if something changed (called by the engine at the end of each frame).
        public static void Flush() { if (dirty) Save(); }

        // Drops what is in memory and reads the file again, as a new process would.
        public static void Reload() { store = null; dirty = false; }
    }
}
