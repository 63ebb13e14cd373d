// Stands in for UnityEngine.Networking.UnityWebRequest: answered in-process by GameServer (or a local file) on a later frame.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        WebCall call;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        /// <summary>Version and crc are ignored.</summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAssetBundle() };
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone => call != null && call.IsDone;
        public long responseCode => isDone ? call.Status : 0;
        public string error => isDone && call.Error != null ? "HTTP/1.1 " + call.Error : null;
        /// <summary>
        /// Always false in this stub, unlike Unity, where a failed connection or name lookup sets
        /// it.
        /// </summary>
        public bool isNetworkError => false;
        public bool isHttpError => isDone && call.Status >= 400;
        /// <summary>Unity 5's isNetworkError || isHttpError.</summary>
        public bool isError => isNetworkError || isHttpError;

        /// <summary>
        /// Headers are dropped here, unlike Unity, which sends them with the request.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            call = new WebCall(method, url, null, uploadHandler?.data, () =>
            {
                if (downloadHandler != null)
                {
                    downloadHandler.data = call.Bytes;
                }
                operation.SetDone();
            });
            return operation;
        }

        public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        public void Dispose()
        {
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
