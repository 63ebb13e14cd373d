// Stands in for UnityEngine.WWW: answered in-process by GameServer (or a local file) on a later frame.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebCall call;

        public WWW(string url)
        {
            call = new WebCall("GET", url, null, null);
        }

        public WWW(string url, WWWForm form)
        {
            call = new WebCall("POST", url, form.fields, null);
        }

        /// <summary>No bundle cache: the bundle is requested like any other URL.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
        {
            return new WWW(url);
        }

        public override bool keepWaiting => !call.IsDone;
        public bool isDone => call.IsDone;
        public string error => call.Error;
        public byte[] bytes => call.Bytes;
        public string text => Encoding.UTF8.GetString(call.Bytes);
        public Dictionary<string, string> responseHeaders => call.Headers;

        /// <summary>A blank texture (art is not decoded).</summary>
        public Texture2D texture => new Texture2D(2, 2);

        /// <summary>Served bytes are never a bundle.</summary>
        public AssetBundle assetBundle => AssetBundle.LoadFromMemory(call.Bytes);

        public void Dispose()
        {
        }
    }
}
