// Stand-in for the Unity engine's PlayerPrefs (UnityEngine); see README.
// Kept in a JSON file (setting GAME_PREFS_PATH, default ./playerprefs.json), loaded on first use and
// written on every change, so progress lasts between runs as on a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // the file's shape: { "ints": {...}, "floats": {...}, "strings": {...} }
        public class Store
        {
            public Dictionary<string, int> ints { get; set; }
            /// <summary>
            /// Nothing in this stub writes floats, because it has no SetFloat or GetFloat as Unity
            /// does, so this dictionary is only filled from the file.
            /// </summary>
            public Dictionary<string, float> floats { get; set; }
            public Dictionary<string, string> strings { get; set; }
        }

        static readonly object _lock = new object();
        static Store _store;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_PREFS_PATH");
                return string.IsNullOrEmpty(p) ? "playerprefs.json" : p;
            }
        }

        static Store Data
        {
            get
            {
                if (_store == null)
                {
                    Store s = null;
                    // A missing, unreadable or malformed file leaves all three stores empty, after
                    // a message on the error stream, and the next Set, DeleteAll or Save then
                    // overwrites that file with the empty stores.
                    try
                    {
                        if (File.Exists(FilePath)) s = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
                    }
                    catch (Exception e) { Console.Error.WriteLine("[PlayerPrefs] cannot read " + FilePath + ": " + e.Message); }
                    if (s == null) s = new Store();
                    if (s.ints == null) s.ints = new Dictionary<string, int>();
                    if (s.floats == null) s.floats = new Dictionary<string, float>();
                    if (s.strings == null) s.strings = new Dictionary<string, string>();
                    _store = s;
                }
                return _store;
            }
        }

        public static void SetInt(string key, int value) { lock (_lock) { Remove(key); Data.ints[key] = value; Write(); } }
        public static void SetString(string key, string value) { lock (_lock) { Remove(key); Data.strings[key] = value ?? ""; Write(); } }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            lock (_lock) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            lock (_lock) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
        }

        public static bool HasKey(string key)
        {
            lock (_lock) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        }

        public static void DeleteAll()
        {
            lock (_lock) { Data.ints.Clear(); Data.floats.Clear(); Data.strings.Clear(); Write(); }
        }

        public static void Save() { lock (_lock) { Write(); } }

        static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }

        static void Write()
        {
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                string tmp = FilePath + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
                File.Copy(tmp, FilePath, true);
                File.Delete(tmp);
            }
            catch (Exception e) { Console.Error.WriteLine("[PlayerPrefs] cannot write " + FilePath + ": " + e.Message); }
        }
    }
}
