// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in prefs.json in env GAME_DATA_DIR (default ~/.dentist-game), written on every change.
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

        static string file;
        static Store store;

        static Store Prefs
        {
            get
            {
                if (store == null)
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    Open(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(home, ".dentist-game"));
                }
                return store;
            }
        }

        internal static void Open(string folder)
        {
            Directory.CreateDirectory(folder);
            file = Path.Combine(folder, "prefs.json");
            store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
            Save();
        }

        /// <summary>
        /// This stub writes the file on every Set and on every delete that removes something,
        /// unlike Unity, which keeps changes in memory until Save is called or the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(file, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Prefs.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue;

        // A key holds one value: setting it drops a value of another type.
        public static void SetInt(string key, int value) { DeleteKey(key); Prefs.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { DeleteKey(key); Prefs.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { DeleteKey(key); Prefs.strings[key] = value ?? ""; Save(); }

        /// <summary>
        /// Private here, unlike Unity's public PlayerPrefs.DeleteKey, so code outside this class
        /// cannot remove a single key.
        /// </summary>
        static void DeleteKey(string key)
        {
            if (Prefs.ints.Remove(key) | Prefs.floats.Remove(key) | Prefs.strings.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }
}
