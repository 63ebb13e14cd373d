// Stand-in for UnityEngine.Application, RuntimePlatform, SystemLanguage and NetworkReachability (Unity engine, not shipped): an Android player on this machine.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        WindowsWebPlayer = 5,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string dataFolder;

        /// <summary>The environment variable WORDCROSSY_DATA_PATH, else ./PersistentData; tests and the host may set it (stand-in only setter).</summary>
        public static string persistentDataPath
        {
            get
            {
                dataFolder ??= Path.GetFullPath(Environment.GetEnvironmentVariable("WORDCROSSY_DATA_PATH") ?? "PersistentData");
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
            set => dataFolder = Path.GetFullPath(value);
        }

        /// <summary>The nearest folder above the working directory (or the program) that holds Assets/, plus /Assets.</summary>
        public static string dataPath
        {
            get
            {
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                {
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
                        {
                            return Path.Combine(d.FullName, "Assets");
                        }
                    }
                }
                return Path.GetFullPath("Assets");
            }
        }

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        /// <summary>
        /// Always Android, version 1.0.0 and a fixed identifier; Unity reports the running player's
        /// platform and its build settings.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0.0";
        public static string identifier => "com.wordcrossy.game";
        /// <summary>
        /// Settable here, with fixed starting values; in Unity these two are read-only and come
        /// from the device.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        /// <summary>
        /// Only logs the URL; Unity opens it in the browser or the handling app.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        /// <summary>OnApplicationQuit to every script, prefs saved, and the frame loop stops.</summary>
        public static void Quit()
        {
            if (!Engine.HasQuit)
            {
                Engine.Broadcast("OnApplicationQuit", null);
                PlayerPrefs.Save();
                Engine.HasQuit = true;
            }
        }
    }
}
