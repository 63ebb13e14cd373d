// Stand-in for UnityEngine.Screen, SystemInfo and DeviceType (Unity engine, not shipped): a fixed 1080x1920 phone.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public static class SystemInfo
    {
        /// <summary>Made once per data folder and kept there.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (!File.Exists(file))
                {
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file);
            }
        }

        public static string operatingSystem => "Android OS 10 / API-29";
        public static DeviceType deviceType => DeviceType.Handheld;
    }
}
