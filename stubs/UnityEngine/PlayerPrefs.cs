// Stand-in for UnityEngine.PlayerPrefs (Unity engine): saves kept in memory and in PlayerPrefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private static readonly object s_lock = new object();
        private static Dictionary<string, object> s_values;
        private static string s_file;
        private static bool s_dirty;
        private static bool s_hooked;

        // Read on first use, and again when persistentDataPath has changed.
        private static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_values != null && file == s_file)
                {
                    return s_values;
                }
                // Unity's stored preferences do not move with persistentDataPath; here, unsaved
                // changes are written to the previous file before the new one is read.
                Save();
                s_values = Read(file);
                s_file = file;
                if (!s_hooked)
                {
                    s_hooked = true;
                    AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }

        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }

        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key)
        {
            // Every access takes one shared lock, so calls work from any thread, while Unity
            // allows PlayerPrefs calls only from the main thread.
            lock (s_lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_lock)
            {
                s_dirty |= Values.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (s_lock)
            {
                Values.Clear();
                s_dirty = true;
            }
        }

        // Writes the file when something changed (StandIn.Engine also calls this at the end of every frame).
        public static void Save()
        {
            lock (s_lock)
            {
                if (s_values == null || !s_dirty)
                {
                    return;
                }
                Dictionary<string, string[]> data = new Dictionary<string, string[]>();
                foreach (KeyValuePair<string, object> pair in s_values)
                {
                    object v = pair.Value;
                    string type = v is int ? "i" : v is float ? "f" : "s";
                    data[pair.Key] = new[] { type, v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture) };
                }
                Directory.CreateDirectory(Path.GetDirectoryName(s_file));
                string tmp = s_file + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(data));
                File.Move(tmp, s_file, true);
                s_dirty = false;
            }
        }

        // Saves and forgets what was loaded (StandIn.Engine.Reset): the next use reads the file again.
        internal static void Unload()
        {
            lock (s_lock)
            {
                Save();
                s_values = null;
                s_file = null;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (s_lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            lock (s_lock)
            {
                Values[key] = value;
                s_dirty = true;
            }
        }

        private static Dictionary<string, object> Read(string file)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(file))
            {
                return values;
            }
            Dictionary<string, string[]> data = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file));
            foreach (KeyValuePair<string, string[]> pair in data)
            {
                string text = pair.Value[1];
                switch (pair.Value[0])
                {
                    case "i": values[pair.Key] = int.Parse(text, CultureInfo.InvariantCulture); break;
                    case "f": values[pair.Key] = float.Parse(text, CultureInfo.InvariantCulture); break;
                    default: values[pair.Key] = text; break;
                }
            }
            return values;
        }
    }
}
