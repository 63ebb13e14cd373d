using System.Collections.Generic;
using System.Linq;
using TalvoZa;

/// <summary>
/// The game's analytics events; each event is written to the log.
/// </summary>
public static class GameAnalytics
{
    public static void LogEvent(string eventName)
    {
        Log.Info("[Analytics] " + eventName);
    }

    public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
    {
        Log.Info("[Analytics] " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
    }

    /// <summary>
    /// An event of the crash-report service.
    /// </summary>
    public static void fabridLogEvent(string eventName)
    {
        Log.Info("[Fabric] " + eventName);
    }
}
