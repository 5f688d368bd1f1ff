// Replacement for PreviewLabs.PlayerPrefs: a prefs store over a file under
// Application.persistentDataPath, read on first use and written by Flush.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static PlayerPrefs() { World.OnReset += () => values = null; }

        public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PreviewLabs.PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                // Reads the file on first use. It reads it again, dropping unsaved values,
                // whenever persistentDataPath changes or World resets. The PreviewLabs class reads
                // it once, in its static constructor.
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        CultureInfo c = CultureInfo.InvariantCulture;
                        values[p[0]] = p[1] == "i" ? int.Parse(p[2], c) : p[1] == "f" ? float.Parse(p[2], c) : p[1] == "b" ? (object)bool.Parse(p[2]) : p[2];
                    }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void SetBool(string key, bool value) { Values[key] = value; }

        public static void Flush()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : kv.Value is bool ? "b" : "s";
                lines.Add(kv.Key + "\t" + type + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, lines);
        }
    }
}
