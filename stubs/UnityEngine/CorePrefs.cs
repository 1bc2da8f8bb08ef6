// Stand-in for UnityEngine.PlayerPrefs: a key store kept in a JSON file (PlayerPrefs.FilePath), written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> data;

        public static string FilePath { get => path; set { path = value; data = null; } }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (path != null && File.Exists(path))
                    foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                        data[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value
                            : (object)(string)p.Value;
                return data;
            }
        }

        /// <summary>
        /// Every set writes the whole file at once in this stub, unlike Unity, which keeps changes
        /// in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Data[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) => Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void Save()
        {
            if (path != null) File.WriteAllText(path, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }
    }
}
