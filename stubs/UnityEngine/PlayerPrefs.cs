// Stand-in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath
// (one line a key: kind, key and value, tab-separated, key and value escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no DeleteKey, so a single key can't be removed;
    /// only DeleteAll clears values.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, object> _values;
        private static string _loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                var path = FilePath;
                if (_values == null || _loadedFrom != path) Load(path);
                return _values;
            }
        }

        internal static void ClearCache()
        {
            _values = null;
            _loadedFrom = null;
        }

        private static void Load(string path)
        {
            _values = new Dictionary<string, object>();
            _loadedFrom = path;
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                var key = Unescape(parts[1]);
                var value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": _values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": _values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    default: _values[key] = value; break;
                }
            }
        }

        public static void Save()
        {
            var values = Values;
            var lines = new List<string>();
            foreach (var pair in values)
            {
                string kind, text;
                if (pair.Value is int) { kind = "i"; text = ((int)pair.Value).ToString(CultureInfo.InvariantCulture); }
                else if (pair.Value is float) { kind = "f"; text = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture); }
                else { kind = "s"; text = (string)pair.Value; }
                lines.Add(kind + "\t" + Escape(pair.Key) + "\t" + Escape(text));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_loadedFrom));
            File.WriteAllLines(_loadedFrom, lines, Encoding.UTF8);
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (var i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                var c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        // Each change is written at once, so that the values outlive the process without an explicit Save.
        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
