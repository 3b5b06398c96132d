// Stand-in for the Unity engine (see README): time, logging, the application and player preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>Not smoothed here: deltaTime.</summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// The sum of the frame steps passed to Advance, so it stays the same within a frame; in
        /// Unity it is wall-clock time and keeps rising during a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

        static void Write(LogType type, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, type);
        }
    }

    public enum RuntimePlatform { WindowsEditor, OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android }

    /// <summary>Unity's system languages, with Unity's values.</summary>
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// isEditor and platform are fixed, unlike Unity, which reports where the player actually
        /// runs.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static bool isPlaying { get { return true; } }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>The language of the process's locale (LANG), else Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = System.Globalization.CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && culture.Parent != culture) culture = culture.Parent;
                SystemLanguage language;
                return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>Held only; -1 is the platform's default rate.</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The game's Assets folder, shipped beside the program.</summary>
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>The folder named by GAME_DATA, else save/ in the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "save" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { Engine.quitRequested = true; }

        internal static void RaiseLog(string text, LogType type)
        {
            // The stack trace is always the empty string, unlike Unity, which passes the trace of
            // the message.
            if (logMessageReceived != null) logMessageReceived(text, string.Empty, type);
        }
    }

    /// <summary>Kept in a file under the persistent data path.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                // Kept as a JSON file of strings and written only by Save, unlike Unity, which
                // also saves on quit.
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void DeleteAll() { Values.Clear(); }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            // Reads the key's string text, so a key set by SetString with digits gives an int
            // here; in Unity, int and string values are stored apart, and GetInt on a string key
            // gives the default.
            return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void Save()
        {
            if (values != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
