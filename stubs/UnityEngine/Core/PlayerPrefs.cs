// Stand-in for Unity's PlayerPrefs: ints, floats and strings kept in memory and, when the host names
// a file (StandInHost.PrefsFile), loaded from it and written to it by Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        // The file holds {"int": {...}, "float": {...}, "string": {...}}.
        public static void Save()
        {
            // With no file named, Save keeps the values in memory only, while Unity always writes
            // them to the platform's own storage.
            string file = StandInHost.PrefsFile;
            if (file == null)
                return;
            var data = new Dictionary<string, Dictionary<string, object>>
            {
                ["int"] = new Dictionary<string, object>(),
                ["float"] = new Dictionary<string, object>(),
                ["string"] = new Dictionary<string, object>()
            };
            foreach (var pair in values)
                data[pair.Value is int ? "int" : pair.Value is float ? "float" : "string"][pair.Key] = pair.Value;
            File.WriteAllText(file, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void Load(string file)
        {
            values.Clear();
            if (file == null || !File.Exists(file))
                return;
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (var section in doc.RootElement.EnumerateObject())
                {
                    foreach (var p in section.Value.EnumerateObject())
                    {
                        if (section.Name == "int")
                            values[p.Name] = p.Value.GetInt32();
                        else if (section.Name == "float")
                            values[p.Name] = p.Value.GetSingle();
                        else
                            values[p.Name] = p.Value.GetString();
                    }
                }
            }
        }
    }
}
