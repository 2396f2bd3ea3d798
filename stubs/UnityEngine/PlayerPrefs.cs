// Stands in for the Unity engine part: PlayerPrefs, kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Values live in memory and are written to PlayerPrefs.txt by Save (and when the player quits).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static readonly object sync = new object();

        /// <summary>
        /// Values are kept in a tab-separated PlayerPrefs.txt under persistentDataPath here, while
        /// Unity keeps them in a platform store such as the registry on Windows or a plist on
        /// macOS.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                    if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                    else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                    else values[key] = v;
                }
                return values;
            }
        }

        public static bool HasKey(string key) { lock (sync) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (sync) Values.Remove(key); }

        public static void SetInt(string key, int value) { lock (sync) Values[key] = value; }
        public static void SetFloat(string key, float value) { lock (sync) Values[key] = value; }
        public static void SetString(string key, string value) { lock (sync) Values[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            lock (sync) return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue)
        {
            lock (sync) return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            lock (sync) return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void Save()
        {
            lock (sync)
            {
                if (values == null) return;
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> p in values)
                {
                    string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                    string v = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                             : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                    sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(p.Key)).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
                }
                File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
            }
        }
    }
}
