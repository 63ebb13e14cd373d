// Stand-in for UnityEngine.Debug and LogType (Unity engine, not shipped): logs go to standard output and Application.logMessageReceived; errors are counted by Engine.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", "");
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", "");
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", Environment.StackTrace);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString());

        static bool inHandler;

        static void Write(LogType type, string message, string stackTrace)
        {
            // Writes to standard output, where Unity uses its console and log file; a plain log
            // prints bare, others get the log type, and exceptions their full trace.
            Console.WriteLine(type == LogType.Log ? message : type + ": " + (type == LogType.Exception ? stackTrace : message));
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                Engine.Record(type + ": " + (type == LogType.Exception ? stackTrace : message));
            }
            if (inHandler)
            {
                return;
            }
            inHandler = true;
            try
            {
                Application.RaiseLog(message, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in a log handler: " + e);
            }
            finally
            {
                inHandler = false;
            }
        }
    }
}
