// Stand-in for Unity's engine: PlayerPrefs, kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Not a member of Unity's PlayerPrefs: it drops the cached values so that the next access
    /// reads the JSON file again from the current persistentDataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        // Values are stored with a type prefix: "i:", "f:" or "s:".
        static Dictionary<string, string> data;
        static string loadedFrom;

        static Dictionary<string, string> Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (data == null || loadedFrom != path)
                {
                    data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                    loadedFrom = path;
                }
                return data;
            }
        }

        static void Set(string key, string value)
        {
            Data[key] = value;
            Save();
        }

        static string Get(string key, char type) =>
            Data.TryGetValue(key, out var v) && v.Length >= 2 && v[0] == type ? v.Substring(2) : null;

        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:" + value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Save(); }

        // Every change is written at once.
        static void Save() => File.WriteAllText(loadedFrom ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Data));

        internal static void Reset() { data = null; loadedFrom = null; }
    }
}
