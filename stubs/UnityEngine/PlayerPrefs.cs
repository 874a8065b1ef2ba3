// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): a flat JSON object in <persistentDataPath>/playerprefs.json, written through.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(FilePath)))
                    {
                        if (p.Value.Type == JTokenType.Integer) values[p.Key] = (int)p.Value;
                        else if (p.Value.Type == JTokenType.Float) values[p.Key] = (float)p.Value;
                        else values[p.Key] = (string)p.Value;
                    }
                return values;
            }
        }

        internal static void Unload() { values = null; }

        /// <summary>
        /// Every setter rewrites the whole file at once, whereas Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            JObject o = new JObject();
            foreach (KeyValuePair<string, object> p in Values) o[p.Key] = new JValue(p.Value);
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
        }
    }
}
