// Stands in for the Java ad SDK class com.aug_sdkcall.UnityCallAug: a video plays and reports "1" to the handler object's handleResult; other ads show and close.
using System.Collections.Generic;

namespace UnityEngine.Android
{
    public static class UnityCallAug
    {
        /// <summary>Name of the GameObject given by setHandleName ("AdVedioCallBack").</summary>
        public static string HandleName;
        public static bool VideoIconShown;
        /// <summary>Every call as "method arg, arg" (for tests).</summary>
        public static readonly List<string> Calls = new List<string>();

        internal static object Invoke(string method, object[] args)
        {
            Calls.Add(method + " " + string.Join(", ", args ?? new object[0]));
            switch (method)
            {
                case "setHandleName":
                    HandleName = (string)args[1];
                    break;
                case "showVideo":
                    SendMessage(HandleName, "handleResult", "1");
                    break;
                case "showVideoIcon":
                    VideoIconShown = true;
                    break;
                case "hiddenVideoIcon":
                    VideoIconShown = false;
                    break;
                case "checkVideoIconClick":
                    return false;
            }
            return null;
        }

        /// <summary>As UnitySendMessage: on a later frame, calls method on the active GameObject named objectName.</summary>
        internal static void SendMessage(string objectName, string method, string message)
        {
            FrameQueue.Later(() => GameObject.Find(objectName)?.SendMessage(method, message));
        }
    }
}
