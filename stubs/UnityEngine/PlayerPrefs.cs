// Stand-in for UnityEngine.PlayerPrefs (Unity engine): ints, floats and strings by key, kept in
// a file (one "<kind> <key> <value>" line each, escaped) and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string _loadedFrom;

        /// <summary>The file used; null means Application.dataPath + "/../.playerprefs" (host-facing, not Unity's).</summary>
        public static string FilePath;

        private static string CurrentPath => FilePath ?? Application.dataPath + "/../.playerprefs";

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null && _loadedFrom == CurrentPath) return _values;
                _loadedFrom = CurrentPath;
                _values = new Dictionary<string, object>();
                if (!File.Exists(_loadedFrom)) return _values;
                foreach (string line in File.ReadAllLines(_loadedFrom))
                {
                    string[] part = line.Split(' ');
                    if (part.Length != 3) continue;
                    string key = Uri.UnescapeDataString(part[1]), value = Uri.UnescapeDataString(part[2]);
                    _values[key] = part[0] switch
                    {
                        "i" => int.Parse(value, CultureInfo.InvariantCulture),
                        "f" => float.Parse(value, CultureInfo.InvariantCulture),
                        _ => value
                    };
                }
                return _values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save is called or the application quits.
            Write();
        }

        private static void Write()
        {
            var lines = _values.Select(p => (p.Value is int ? "i " : p.Value is float ? "f " : "s ")
                + Uri.EscapeDataString(p.Key) + " "
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(_loadedFrom, lines);
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value ?? "");
    }
}
