// Stands in for the native local-notification plug-in (LocalNotification): keeps and logs what is scheduled, and the app can be opened from one (Open); no device shows it.
using System;
using System.Collections.Generic;
using System.Linq;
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

    /// <summary>Stand-in only: the id of the notification the app was opened from, 0 if none (or once it is taken).</summary>
    public static int OpenedId { get; set; }

    /// <summary>Stand-in only: the player opens the app from the scheduled notification id, as the device delivers it.</summary>
    public static void Open(int id)
    {
        Scheduled.Remove(Scheduled.Single(e => e.Id == id));
        OpenedId = id;
    }

    public static void SendNotification(int id, TimeSpan delay, int code, string title, string message, string tag, string subtitle)
    {
        Scheduled.RemoveAll(e => e.Id == id);
        Scheduled.Add(new Entry { Id = id, Due = DateTime.Now + delay, Code = code, Title = title, Message = message, Tag = tag, Subtitle = subtitle });
        Debug.Log(string.Format("LocalNotification {0} in {1}: {2} / {3} [{4}] {5}", id, delay, title, message, tag, subtitle));
    }
}
