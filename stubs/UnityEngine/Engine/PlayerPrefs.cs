// Stands in for UnityEngine.PlayerPrefs: typed keys kept in PlayerPrefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> cache;   // read lazily; dropped by Engine.Reset

        static string FilePath => Path.Combine(Engine.DataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (cache != null) return cache;
                cache = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    using (var reader = new JsonTextReader(File.OpenText(FilePath)) { DateParseHandling = DateParseHandling.None })
                    foreach (var p in JObject.Load(reader).Properties())
                        cache[p.Name] = p.Value.Type == JTokenType.Integer ? p.Value.ToObject<int>()
                            : p.Value.Type == JTokenType.Float ? p.Value.ToObject<float>() : (object)(string)p.Value;
                return cache;
            }
        }

        internal static void Drop() { cache = null; }

        static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static int GetInt(string key) => Get(key, 0);
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            if (cache == null) return;   // nothing read, nothing changed
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(cache, Formatting.Indented));
        }
    }
}
