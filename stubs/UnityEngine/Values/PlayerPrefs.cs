// Stand-in for Unity 4's UnityEngine.PlayerPrefs: typed values by key, in memory or in a JSON file.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value keeps its type: int, float or string.
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath;

        // Loads the file afresh (when it exists) and writes it on every change. Keys may hold control
        // characters, which JSON escapes. Each entry is { "type": "int|float|string", "value": ... }.
        public static void UseFile(string path)
        {
            values.Clear();
            filePath = path;
            if (!System.IO.File.Exists(path))
            {
                return;
            }
            JsonObject root = JsonNode.Parse(System.IO.File.ReadAllText(path)) as JsonObject;
            if (root == null)
            {
                return;
            }
            foreach (KeyValuePair<string, JsonNode> entry in root)
            {
                JsonNode value = entry.Value["value"];
                switch ((string)entry.Value["type"])
                {
                    case "int":
                        values[entry.Key] = value.GetValue<int>();
                        break;
                    case "float":
                        values[entry.Key] = value.GetValue<float>();
                        break;
                    case "string":
                        values[entry.Key] = value.GetValue<string>();
                        break;
                }
            }
        }

        // Empties and keeps values in memory only (the default).
        public static void UseMemory()
        {
            values.Clear();
            filePath = null;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        public static void Save()
        {
            if (filePath == null)
            {
                return;
            }
            JsonObject root = new JsonObject();
            foreach (KeyValuePair<string, object> entry in values)
            {
                JsonObject item = new JsonObject();
                if (entry.Value is int)
                {
                    item["type"] = "int";
                    item["value"] = (int)entry.Value;
                }
                else if (entry.Value is float)
                {
                    item["type"] = "float";
                    item["value"] = (float)entry.Value;
                }
                else
                {
                    item["type"] = "string";
                    item["value"] = (string)entry.Value;
                }
                root[entry.Key] = item;
            }
            System.IO.File.WriteAllText(filePath, root.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// Each set saves at once, so while a file is in use every SetInt, SetFloat or SetString
        /// rewrites it, whereas Unity keeps changes in memory until Save is called or the
        /// application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        // A value of another type reads as the default, as in the engine.
        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }
    }
}
