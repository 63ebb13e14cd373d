/*
 * Appends log lines to a per-day file under the app's persistent data folder, in a logs subfolder.
 * The file name is fixed from the date at construction, so a long-lived writer keeps using that
 * file after the day changes. WriteLog and Release share one lock, and every line is flushed at
 * once. If opening fails, the error goes to the Unity console and the writer has no stream, so
 * WriteLog writes nothing.
 */
using System;
using System.IO;
using UnityEngine;

namespace TalvoZa
{
    public class LogFileWriter
    {
        private FileStream m_fileStream;
        private StreamWriter m_streamWriter;
        private readonly object m_locker = new object();
        public LogFileWriter()
        {
            try
            {
                string logPath = Application.persistentDataPath + "/logs/";
                if (!Directory.Exists(logPath)) Directory.CreateDirectory(logPath);
                string path = logPath + string.Format("log_{0}.txt", DateTime.Today.ToString("yyyyMMdd"));
                // Append creates the file if it is missing and writes at its end; ReadWrite
                // sharing lets other handles open the same file at the same time.
                this.m_fileStream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                this.m_streamWriter = new StreamWriter(this.m_fileStream);
                return;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                return;
            }
        }
        public void Release()
        {
            lock (m_locker)
            {
                if (this.m_streamWriter != null)
                {
                    // The fields keep their references after release, so a later WriteLog throws
                    // on the closed writer and the catch below logs it.
                    this.m_streamWriter.Close();
                    this.m_streamWriter.Dispose();
                }
                if (this.m_fileStream != null)
                {
                    this.m_fileStream.Close();
                    this.m_fileStream.Dispose();
                }
            }
        }
        public void WriteLog(string msg)
        {
            lock (m_locker)
            {
                try
                {
                    if (this.m_streamWriter != null)
                    {
                        this.m_streamWriter.WriteLine(msg);
                        // Flushing each line means everything written so far reaches the file even
                        // if Release is never called.
                        this.m_streamWriter.Flush();
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.Message);
                }
            }
        }
    }
}
