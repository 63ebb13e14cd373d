// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not shipped): a key/value store kept in persistentDataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> store;
        static bool dirty;

        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Store => store ??= System.IO.File.Exists(File)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => Store.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Store.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteKey(string key)
        {
            dirty |= Store.Remove(key);
        }

        static void Set(string key, object value)
        {
            Store[key] = value;
            dirty = true;
        }

        /// <summary>
        /// Changes reach the file at the next frame's Flush even without Save, unlike Unity, which
        /// writes them on Save or when the app quits.
        /// </summary>
        public static void Save()
        {
            dirty = true;
            Flush();
        }

        /// <summary>Writes changes (Engine calls this at the end of every frame).</summary>
        internal static void Flush()
        {
            if (dirty)
            {
                dirty = false;
                System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Store, Formatting.Indented));
            }
        }
    }
}
