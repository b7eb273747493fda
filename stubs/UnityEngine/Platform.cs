// Part of the stand-in for the Unity engine: time, input, application, saved preferences, log and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Frame time; deltaTime is scaled by timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            frameCount++;
        }
    }

    /// <summary>Keys of the keyboard (those the game uses).</summary>
    public enum KeyCode
    {
        Escape
    }

    /// <summary>Keys pressed by the host (Player.PressKey) for one frame.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
    }

    /// <summary>Platforms (those the game names).</summary>
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    /// <summary>The running application.</summary>
    public static class Application
    {
        /// <summary>This host is a desktop player.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>BELLALIX_DATA_PATH if set, else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("BELLALIX_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BellaLix");
            }
        }

        /// <summary>No browser here: prints the URL.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }
    }

    /// <summary>Saved strings, kept in one file under persistentDataPath, re-read when that path changes.</summary>
    public static class PlayerPrefs
    {
        private static string _file;
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (file != _file)
            {
                _file = file;
                _values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            }
            return _values;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            Save();
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }

        public static void Save()
        {
            Values();
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllText(_file, JsonSerializer.Serialize(_values));
        }
    }

    /// <summary>The log: to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    /// <summary>
    /// Files under &lt;AppContext.BaseDirectory&gt;/Resources: path.prefab is a prefab (one full
    /// component type name a line), path.json/.txt a TextAsset, any other file an AudioClip.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(GameObject))
            {
                if (!File.Exists(file + ".prefab"))
                {
                    return null;
                }
                // "field in otherField" places a wired child inside another, as the editor nests them;
                // "field inactive" leaves a wired child inactive, as the prefab saved it.
                string[] lines = File.ReadAllLines(file + ".prefab").Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
                return (T)(Object)new GameObject(name, lines.Where(l => !l.Contains(' ')).Select(ComponentType).ToList())
                {
                    _placements = lines.Where(l => l.Contains(" in ")).Select(l => l.Split(" in ")).ToDictionary(w => w[0], w => w[1]),
                    _inactive = lines.Where(l => l.EndsWith(" inactive")).Select(l => l.Split(' ')[0]).ToList()
                };
            }
            if (typeof(T) == typeof(TextAsset))
            {
                string text = new[] { ".json", ".txt" }.Select(e => file + e).FirstOrDefault(File.Exists);
                return text == null ? null : (T)(Object)new TextAsset(File.ReadAllText(text)) { name = name };
            }
            if (typeof(T) == typeof(AudioClip))
            {
                string dir = Path.GetDirectoryName(file);
                bool found = Directory.Exists(dir) && Directory.GetFiles(dir, name + ".*").Any(f => !new[] { ".prefab", ".json", ".txt" }.Contains(Path.GetExtension(f)));
                return found ? (T)(Object)new AudioClip { name = name } : null;
            }
            return null;
        }

        private static Type ComponentType(string fullName)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                throw new Exception("Prefab names an unknown component type: " + fullName);
            }
            return type;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
