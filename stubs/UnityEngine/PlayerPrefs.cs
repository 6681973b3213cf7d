// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in <persistentDataPath>/playerprefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Set saves the file at once in this stub, unlike Unity, which keeps changes in memory until
    /// Save is called or the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string sFile;
        private static Dictionary<string, object> sData = new();

        // The values of the current persistentDataPath (read again when that path changes).
        private static Dictionary<string, object> Data
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (file == sFile) return sData;
                sFile = file;
                sData = new Dictionary<string, object>();
                if (File.Exists(file))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(file));
                    foreach (var p in doc.RootElement.EnumerateObject())
                        sData[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                            : p.Value.TryGetInt32(out var i) ? (object)i : p.Value.GetSingle();
                }
                return sData;
            }
        }

        internal static void Forget() => sFile = null;

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.TryGetValue(key, out var v) ? v switch { float f => f, int i => i, _ => defaultValue } : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        public static void Save()
        {
            var data = Data;
            File.WriteAllText(sFile, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        private static void Set(string key, object value)
        {
            Data[key] = value;
            Save();
        }
    }
}
