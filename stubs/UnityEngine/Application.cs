// Stand-in of the Unity engine: Application, Screen and PlayerPrefs (kept in PlayerPrefs.json in the working folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }
    public enum SystemLanguage { Chinese, English }

    public static class Application
    {
        static string Folder(string name) => Path.Combine(Directory.GetCurrentDirectory(), name);
        /// <summary>
        /// This is always Android here, whatever the host, while Unity reports the platform it runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        // the language of the host's culture
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// These folders sit under the working directory here, not in Unity's per-platform
        /// locations.
        /// </summary>
        public static string dataPath => Folder("Data");
        public static string persistentDataPath => Folder("PersistentData");
        public static string streamingAssetsPath => Folder("StreamingAssets");
        /// <summary>
        /// Only logs the URL here, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 here, while Unity gives the current screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class PlayerPrefs
    {
        const string File_ = "PlayerPrefs.json";
        static Dictionary<string, object> sValues;
        static bool sDirty;

        static Dictionary<string, object> Values
        {
            get
            {
                if (sValues != null) return sValues;
                sValues = new Dictionary<string, object>();
                AppDomain.CurrentDomain.ProcessExit -= OnExit;
                AppDomain.CurrentDomain.ProcessExit += OnExit;
                if (!File.Exists(File_)) return sValues;
                foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(File_)))
                    sValues[kv.Key] = kv.Value[0] == "int" ? int.Parse(kv.Value[1], CultureInfo.InvariantCulture)
                        : kv.Value[0] == "float" ? float.Parse(kv.Value[1], CultureInfo.InvariantCulture) : (object)kv.Value[1];
                return sValues;
            }
        }
        static void OnExit(object s, EventArgs e) { if (sDirty) Save(); }
        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        static void Set(string key, object value) { Values[key] = value; sDirty = true; }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); sDirty = true; }
        public static void Save()
        {
            var d = new Dictionary<string, string[]>();
            foreach (var kv in Values)
                d[kv.Key] = new[] { kv.Value is int ? "int" : kv.Value is float ? "float" : "string", Convert.ToString(kv.Value, CultureInfo.InvariantCulture) };
            File.WriteAllText(File_, JsonSerializer.Serialize(d));
            sDirty = false;
        }
        public static void Reload() { sValues = null; sDirty = false; }
    }
}
