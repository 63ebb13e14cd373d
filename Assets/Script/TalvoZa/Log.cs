using System;
using UnityEngine;

namespace TalvoZa
{
    /// <summary>
    /// Game logger: writes to the Unity console and appends the same line to the day's log file
    /// under persistentDataPath/logs (LogFileWriter).
    /// </summary>
    public static class Log
    {
        private static LogFileWriter s_writer;

        public static void Info(object msg, object ctx = null)
        {
            Debug.Log(msg);
            Write("INFO", msg);
        }

        public static void Error(object msg, object ctx = null)
        {
            Debug.LogError(msg);
            Write("ERROR", msg);
        }

        public static void Exception(Exception e, object ctx = null)
        {
            Debug.LogException(e);
            Write("EXCEPTION", e);
        }

        private static void Write(string level, object msg)
        {
            if (s_writer == null)
            {
                s_writer = new LogFileWriter();
            }
            s_writer.WriteLog(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] [{1}] {2}", DateTime.Now, level, msg));
        }
    }
}
