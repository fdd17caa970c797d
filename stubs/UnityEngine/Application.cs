// Stand-in for the Unity engine (UnityEngine): Application, the platform, device and screen facts,
// quality levels, and WWW (answers on a later frame, with no real network).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>The folder in env var GAME_DATA_PATH, else "data" under the current directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                path = string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : path;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The desktop player of the machine it runs on.</summary>
        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class SystemInfo
    {
        /// <summary>Stable for the machine, as on a device.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    /// <summary>The level is kept in PlayerPrefs, so a next start keeps it, as the player does.</summary>
    public static class QualitySettings
    {
        private const string key = "UnityGraphicsQuality";

        public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }
        public static int GetQualityLevel() { return int.Parse(PlayerPrefs.GetString(key, "2")); }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            PlayerPrefs.SetString(key, Math.Clamp(index, 0, names.Length - 1).ToString());
            PlayerPrefs.Save();
        }
    }

    /// <summary>A web request that answers on the next frame: done, no error and empty content — or, with env var GAME_OFFLINE=1, the error of an offline device.</summary>
    public class WWW : YieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            EngineLoop.NextFrame(() =>
            {
                if (Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1") error = "Cannot resolve destination host";
                isDone = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        /// <summary>A blank image named after the address's last part.</summary>
        public Texture2D texture { get { return new Texture2D(8, 8, TextureFormat.RGBA32, false) { name = url.Substring(url.LastIndexOf('/') + 1) }; } }
        internal override bool keepWaiting { get { return !isDone; } }
        public void Dispose() { }
    }
}
