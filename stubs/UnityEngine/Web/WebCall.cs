// Stand-in plumbing (no Unity counterpart): one web request for WWW/UnityWebRequest, answered by GameServer (http/https) or a local file, delivered on a later frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal sealed class WebCall
    {
        public bool IsDone;
        public long Status;
        public byte[] Bytes = new byte[0];
        public string Error;
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();

        /// <summary>
        /// Unlike a real WWW or UnityWebRequest, the answer is worked out here in the constructor,
        /// and only its delivery waits for a later frame.
        /// </summary>
        public WebCall(string method, string url, IDictionary<string, string> fields, byte[] body, Action onDone = null)
        {
            int status;
            byte[] bytes;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                (status, bytes) = GameServer.GameServer.Handle(method, url, fields, body);
            }
            else
            {
                string path = url.StartsWith("jar:") ? url.Substring(4) : url;
                path = path.StartsWith("file://") ? path.Substring(7) : path;
                bool found = File.Exists(path);
                (status, bytes) = found ? (200, File.ReadAllBytes(path)) : (404, new byte[0]);
            }
            FrameQueue.Later(() =>
            {
                Status = status;
                Bytes = bytes;
                Error = status >= 400 ? (status == 404 ? "404 Not Found" : status + " Error") : null;
                Headers["STATUS"] = "HTTP/1.1 " + (Error ?? "200 OK");
                IsDone = true;
                onDone?.Invoke();
            });
        }
    }
}
