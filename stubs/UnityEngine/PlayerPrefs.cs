// Part of the Unity engine stand-in: PlayerPrefs, kept in a JSON file (UNITY_PLAYERPREFS, else ~/.unity-playerprefs.json) so settings last from one start to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store sStore;
        static string sPath;

        static Store Data
        {
            get
            {
                if (sStore == null)
                    Reload();
                return sStore;
            }
        }

        internal static void Reload()
        {
            sPath = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
            if (string.IsNullOrEmpty(sPath))
                sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-playerprefs.json");
            sStore = File.Exists(sPath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(sPath)) : new Store();
        }

        public static void Save()
        {
            string json = JsonSerializer.Serialize(Data);
            File.WriteAllText(sPath, json);
        }

        // A key holds one kind of value; setting another kind replaces it.
        static void Set<T>(Dictionary<string, T> into, string key, T value)
        {
            DeleteKey(key);
            into[key] = value;
            // Unlike Unity, which writes prefs to disk only on Save or when the application quits,
            // every set here rewrites the whole file at once, as does every DeleteKey that removes
            // something and every DeleteAll.
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(Data.ints, key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(Data.floats, key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(Data.strings, key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            return Data.floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Data.ints.Remove(key) | Data.floats.Remove(key) | Data.strings.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            sStore = new Store();
            Save();
        }
    }
}
