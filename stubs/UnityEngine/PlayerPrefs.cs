// Stand-in for UnityEngine.PlayerPrefs: a JSON file (PlayerPrefs.json) under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, JToken> s_values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, JToken> Values
        {
            get
            {
                if (s_values == null)
                {
                    string path = FilePath;
                    s_values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path))
                        : new Dictionary<string, JToken>();
                }
                return s_values;
            }
        }

        /// <summary>
        /// Values set but not yet saved are discarded here; the next read loads the file again from
        /// the current path.
        /// </summary>
        internal static void ClearCache()
        {
            s_values = null;
        }

        private static T Get<T>(string key, T defaultValue)
        {
            JToken token;
            if (Values.TryGetValue(key, out token))
            {
                try
                {
                    return token.ToObject<T>();
                }
                catch (System.Exception)
                {
                    return defaultValue;
                }
            }
            return defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Values[key] = new JValue(value); }
        public static void SetString(string key, string value) { Values[key] = new JValue(value); }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }
}
