// Stand-in for UnityEngine's PlayerPrefs: a key/value store kept in a JSON file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;
        private static string file;
        private static bool dirty;
        private static bool hooked;

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                    if (!hooked)
                    {
                        hooked = true;
                        AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
                    }
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
            dirty = true;
        }

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            dirty |= Data.ints.Remove(key) | Data.floats.Remove(key) | Data.strings.Remove(key);
        }

        public static void Save()
        {
            if (store != null && dirty)
            {
                File.WriteAllText(file, JsonSerializer.Serialize(store));
                dirty = false;
            }
        }

        // Engine.Reset: write what is pending, then re-read from disk on next use.
        internal static void Drop()
        {
            Save();
            store = null;
        }
    }
}
