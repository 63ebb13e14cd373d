using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Parsing, time-stamp and picture helpers. Time stamps are Unix seconds, as the server sends.
/// </summary>
public static class XUtils
{
    private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Splits text at separator and converts each non-empty part to T, e.g. "1,2,3" to a list
    /// of ints.
    /// </summary>
    public static List<T> BuildListFromString<T>(string text, char separator)
    {
        List<T> list = new List<T>();
        if (string.IsNullOrEmpty(text))
        {
            return list;
        }
        foreach (string part in text.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
        {
            list.Add((T)Convert.ChangeType(part, typeof(T), CultureInfo.InvariantCulture));
        }
        return list;
    }

    /// <summary>
    /// Local time of a Unix time stamp in seconds.
    /// </summary>
    public static DateTime GetDateTime(long timeStamp)
    {
        return s_epoch.AddSeconds(timeStamp).ToLocalTime();
    }

    public static DateTime ConvertTimeStampToTime(string timeStamp)
    {
        return GetDateTime(long.Parse(timeStamp, CultureInfo.InvariantCulture));
    }

    public static string ConvertTimeToTimeStamp(DateTime time)
    {
        return ((long)(time.ToUniversalTime() - s_epoch).TotalSeconds).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The current time stamp.
    /// </summary>
    public static string GetTimeStamp()
    {
        return ConvertTimeToTimeStamp(DateTime.Now);
    }

    public static bool IsValidDate(string text)
    {
        return DateTime.TryParse(text, out _);
    }

    public static bool IsValidInt32(string text)
    {
        return int.TryParse(text, out _);
    }

    /// <summary>
    /// Whether a screen position lies more than margin pixels outside the screen.
    /// </summary>
    public static bool IsOutOfScreen(Vector3 position, int margin)
    {
        return position.x < -margin || position.x > Screen.width + margin
            || position.y < -margin || position.y > Screen.height + margin;
    }

    /// <summary>
    /// Loads a picture through the download manager (with its file cache when useCached).
    /// </summary>
    public static IEnumerator LoadPicture(string url, Action<Texture2D> callback, int width, int height, bool useCached)
    {
        return AppFacade.Instance.GetDownloadManager().RunLoadPictureCoroutine(url, callback.Invoke, width, height, useCached, null);
    }

    /// <summary>
    /// Asks the game server for its time, so a changed device clock does not count.
    /// </summary>
    public static void GetWebDateTime(Action<DateTime> onSuccess, Action<string> onError)
    {
        AppFacade.Instance.GetDownloadManager().GetStringWithTimeOut(Const.ServerTimeURL, (string text, Dictionary<string, string> responseHeaders) =>
        {
            ServerTimeData data = JsonConvert.DeserializeObject<ServerTimeData>(text);
            onSuccess(GetDateTime(long.Parse(data.data.time, CultureInfo.InvariantCulture)));
        }, (string error) =>
        {
            onError(error);
        });
    }
}
