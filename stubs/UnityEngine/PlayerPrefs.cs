// Stand-in for UnityEngine.PlayerPrefs: typed values kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static bool dirty;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload()
        {
            values = new Dictionary<string, object>();
            dirty = false;
            if (!File.Exists(FilePath)) return;
            foreach (JProperty p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
            {
                JObject entry = (JObject)p.Value;
                string type = (string)entry["type"];
                values[p.Name] = type == "int" ? (object)(int)entry["value"] : type == "float" ? (object)(float)entry["value"] : (string)entry["value"];
            }
        }

        internal static void Flush() { if (dirty) Save(); }

        public static void Save()
        {
            JObject o = new JObject();
            foreach (KeyValuePair<string, object> kv in values)
                o[kv.Key] = new JObject { ["type"] = kv.Value is int ? "int" : kv.Value is float ? "float" : "string", ["value"] = JToken.FromObject(kv.Value) };
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
            dirty = false;
        }

        static void Set(string key, object value) { values[key] = value; dirty = true; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (values.Remove(key)) dirty = true; }
        public static void DeleteAll() { values.Clear(); dirty = true; }
    }
}
