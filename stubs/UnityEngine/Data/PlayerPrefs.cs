// Stand-in for Unity: PlayerPrefs, kept in prefs.json under Application.persistentDataPath. Not Unity's code; a plain replacement so the game runs here.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Loaded on first use and again whenever persistentDataPath points elsewhere; written on Save.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store store;
        static string storePath;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (store == null || path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            Data.floats.Remove(key);
            Data.strings[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;

        public static void SetFloat(string key, float value)
        {
            Data.strings.Remove(key);
            Data.floats[key] = value;
        }

        /// <summary>
        /// The file is written only here; Unity also writes preferences to disk itself when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Store data = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(storePath));
            File.WriteAllText(storePath, JsonSerializer.Serialize(data));
        }
    }
}
