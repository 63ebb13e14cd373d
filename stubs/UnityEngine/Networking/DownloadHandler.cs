// Stands in for UnityEngine.Networking DownloadHandler/DownloadHandlerBuffer/DownloadHandlerAssetBundle and UploadHandler/UploadHandlerRaw: plain byte holders.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>The bundle of a GetAssetBundle request, made from its bytes.</summary>
    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return AssetBundle.LoadFromMemory(www.downloadHandler.data);
        }
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
