using System;
using UnityEngine;

/// <summary>
/// Opens the player's mail app with a prepared mail.
/// </summary>
public static class UnitySentEmail
{
    public static void Send(string subject, string body, string recipient)
    {
        Application.OpenURL("mailto:" + recipient + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
    }
}
