// Stands in for the native local-notification plug-in (LocalNotification): keeps and logs what is scheduled; no device shows it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public class Entry
    {
        public int Id;
        public DateTime Due;
        public int Code;
        public string Title;
        public string Message;
        public string Tag;
        public string Subtitle;
    }

    /// <summary>Stand-in only: what is scheduled now, one entry per id (a new one with the same id replaces it, as on the device).</summary>
    public static readonly List<Entry> Scheduled = new List<Entry>();

    public static void SendNotification(int id, TimeSpan delay, int code, string title, string message, string tag, string subtitle)
    {
        Scheduled.RemoveAll(e => e.Id == id);
        Scheduled.Add(new Entry { Id = id, Due = DateTime.Now + delay, Code = code, Title = title, Message = message, Tag = tag, Subtitle = subtitle });
        Debug.Log(string.Format("LocalNotification {0} in {1}: {2} / {3} [{4}] {5}", id, delay, title, message, tag, subtitle));
    }
}
