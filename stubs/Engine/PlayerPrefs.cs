// Stand-in for UnityEngine.PlayerPrefs: saved values in memory, and in EngineHost.PrefsFile when one is set.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object value; return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object value; return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static void DeleteAll() { values.Clear(); Save(); }

        public static void Save()
        {
            // Without a file the values last only for the process; Unity always persists them.
            if (EngineHost.PrefsFile == null) return;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "int" : "string";
                text.Append(Escape(pair.Key)).Append('\t').Append(kind).Append('\t').Append(Escape(pair.Value.ToString())).Append('\n');
            }
            File.WriteAllText(EngineHost.PrefsFile, text.ToString());
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            // Each set writes the whole file at once; Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        // Empties memory, then reads the host's file if one is set and exists.
        internal static void Load()
        {
            values.Clear();
            if (EngineHost.PrefsFile == null || !File.Exists(EngineHost.PrefsFile)) return;
            foreach (string line in File.ReadAllLines(EngineHost.PrefsFile))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string value = Unescape(parts[2]);
                if (parts[1] == "int") values[Unescape(parts[0])] = int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                else values[Unescape(parts[0])] = value;
            }
        }

        static string Escape(string text) { return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '\\' || i + 1 == text.Length) { result.Append(text[i]); continue; }
                char next = text[++i];
                result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
            }
            return result.ToString();
        }
    }
}
