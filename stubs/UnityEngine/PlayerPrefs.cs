// Stand-in for the Unity engine's PlayerPrefs: typed keys kept in a JSON file in the UNITY_DATA_PATH folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is stored with its type: "s:" string, "i:" int.
        static Dictionary<string, string> _values;

        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                return Path.GetFullPath(string.IsNullOrEmpty(folder) ? ".userdata" : folder);
            }
        }

        static string FilePath
        {
            get { return Path.Combine(Folder, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        internal static void Drop()
        {
            _values = null;
        }

        static string Get(string key, string type)
        {
            string stored;
            return Values.TryGetValue(key, out stored) && stored.StartsWith(type, StringComparison.Ordinal) ? stored.Substring(2) : null;
        }

        static void Set(string key, string typedValue)
        {
            Values[key] = typedValue;
            // Every set writes the file here at once, whereas Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "s:") ?? defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "i:");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
