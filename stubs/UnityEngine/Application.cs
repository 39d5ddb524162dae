// Stand-in for Unity's Application, Screen, SystemInfo, Debug and PlayerPrefs (kept in a JSON file like a phone keeps them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        public static RuntimePlatform platform => StandIn.Platform;

        /// <summary>
        /// Always false in this stub, even when StandIn.Platform is an editor value; Unity reports
        /// true inside the editor.
        /// </summary>
        public static bool isEditor => false;

        public static void OpenURL(string url) => StandIn.Out.WriteLine("open url: " + url);

        /// <summary>
        /// Only prints "quit" and sets StandIn.QuitRequested, leaving the host to stop. Unity ends
        /// the player here.
        /// </summary>
        public static void Quit()
        {
            StandIn.Out.WriteLine("quit");
            StandIn.QuitRequested = true;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;

        public static int height { get; private set; } = 1920;

        /// <summary>
        /// The fullscreen argument is ignored here. Unity also switches fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        /// <summary>Made once per device and kept in the PlayerPrefs file.</summary>
        public static string deviceUniqueIdentifier => PlayerPrefs.DeviceId();
    }

    /// <summary>Log lines go to stderr.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);

        public static void LogException(Exception exception) => Console.Error.WriteLine("exception: " + exception);
    }

    /// <summary>Kept in the file named by env UNITY_PLAYERPREFS (default playerprefs.json in the working folder); every change is written.</summary>
    public static class PlayerPrefs
    {
        private const string DeviceKey = "unity.deviceUniqueIdentifier";
        private static Dictionary<string, object> s_Values;

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json") : path;
            }
        }

        private static Dictionary<string, object> Values => s_Values ??= Read();

        /// <summary>Forgets the values in memory; the next use reads the file again.</summary>
        internal static void Reload() => s_Values = null;

        private static Dictionary<string, object> Read()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
            {
                return values;
            }
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            {
                if (p.Value.ValueKind == JsonValueKind.String)
                {
                    values[p.Name] = p.Value.GetString();
                }
                else if (p.Value.ValueKind == JsonValueKind.Number)
                {
                    values[p.Name] = p.Value.TryGetInt32(out int i) ? i : (object)(float)p.Value.GetDouble();
                }
            }
            return values;
        }

        private static void Write()
        {
            var options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, options));
        }

        internal static string DeviceId()
        {
            if (!(Values.TryGetValue(DeviceKey, out object id) && id is string s))
            {
                s = Guid.NewGuid().ToString("N");
                Values[DeviceKey] = s;
                Write();
            }
            return s;
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        /// <summary>
        /// Writes the whole file on every set in this stub. Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Write();
        }

        public static void Save() => Write();
    }
}
