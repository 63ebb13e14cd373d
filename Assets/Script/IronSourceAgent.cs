using System;
using System.Linq;
using TalvoZa;
using UnityEngine;

/// <summary>
/// Device and app facts the native ad bridge would give.
/// </summary>
public static class IronSourceAgent
{
    private const string DeviceIdKey = "IronSourceAgent_DeviceId";
    private const string BuildId = "1";

    /// <summary>
    /// A random id made on first use and kept in PlayerPrefs, so it stays for the install.
    /// </summary>
    public static string GetIDFA()
    {
        if (!PlayerPrefs.HasKey(DeviceIdKey))
        {
            PlayerPrefs.SetString(DeviceIdKey, Guid.NewGuid().ToString());
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetString(DeviceIdKey);
    }

    public static string GetVersionId()
    {
        return Application.version;
    }

    /// <summary>
    /// The build number (version code).
    /// </summary>
    public static string GetBuildId()
    {
        return BuildId;
    }

    /// <summary>
    /// The id of the notification that opened the app, 0 if none; it is answered once.
    /// </summary>
    public static int GetNotificationBackId()
    {
        int id = LocalNotification.OpenedId;
        LocalNotification.OpenedId = 0;
        return id;
    }

    /// <summary>
    /// Whether the word fails the check: true when it holds anything but letters.
    /// </summary>
    public static bool WordCheck(string word)
    {
        return string.IsNullOrEmpty(word) || !word.All(char.IsLetter);
    }

    public static void RemovePushAuthentication()
    {
        Log.Info("IronSourceAgent.RemovePushAuthentication");
    }
}
