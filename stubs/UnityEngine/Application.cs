// Stand-in for the engine's Application, PlayerPrefs (kept in a file under persistentDataPath), Debug
// (prints to standard output) and Resources (no asset files exist: a load gives a blank asset named by the path).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        // GAME_DATA_PATH if set, else ~/.game-data; created when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// This only raises a flag for the host, so the process keeps running, unlike a built
        /// player, where Quit closes the application.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;

        public static void OpenURL(string url)
        {
            // Nothing opens here: the address is printed and kept for the host.
            Console.WriteLine("OpenURL: " + url);
            EngineHost.LastOpenedUrl = url;
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                string dir = Application.persistentDataPath;
                if (values == null || loadedFrom != dir) Load(dir);
                return values;
            }
        }

        // One line a key: type letter, key and value, tab-separated, with tabs, newlines and backslashes escaped.
        static void Load(string dir)
        {
            values = new Dictionary<string, object>();
            loadedFrom = dir;
            string file = Path.Combine(dir, FileName);
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                values[key] = parts[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                    : parts[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
            }
        }

        static void Save()
        {
            var lines = values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t"
                + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(Path.Combine(loadedFrom, FileName), lines);
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // The whole file is written on every set, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            Save();
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && v is int i ? i : 0;

        public static float GetFloat(string key) => Values.TryGetValue(key, out var v) && v is float f ? f : 0f;

        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v is string s ? s : "";

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        internal static void Forget() => values = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));

        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));

        internal static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The asset's kind is read from its folder (sound/audio/music: AudioClip, material, texture, animator
        // controller; anything else: Sprite). The same path gives the same asset.
        public static Object Load(string path)
        {
            // Load never returns null here: an unknown path gives a new blank asset, while Unity
            // returns null for a path with no asset.
            if (loaded.TryGetValue(path, out var asset)) return asset;
            string folder = path.Contains('/') ? path.Substring(0, path.LastIndexOf('/')).ToLowerInvariant() : "";
            asset = folder.Contains("sound") || folder.Contains("audio") || folder.Contains("music") ? new AudioClip()
                : folder.Contains("material") ? new Material()
                : folder.Contains("texture") ? new Texture()
                : folder.Contains("anim") ? new RuntimeAnimatorController()
                : (Object)new Sprite();
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            loaded[path] = asset;
            return asset;
        }

        internal static void Forget() => loaded.Clear();
    }
}
