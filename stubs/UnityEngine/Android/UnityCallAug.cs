// Stands in for the Java ad SDK class com.aug_sdkcall.UnityCallAug: a video plays and reports "1" to the handler object's handleResult; other ads show and
// close; the video icon keeps its rectangle (x, y, width, height as given; position codes are not known here) and answers whether a touch falls inside it.
using System.Collections.Generic;

namespace UnityEngine.Android
{
    public static class UnityCallAug
    {
        /// <summary>Name of the GameObject given by setHandleName ("AdVedioCallBack").</summary>
        public static string HandleName;
        /// <summary>The shown video icon's rectangle in screen pixels; null while it is hidden.</summary>
        public static Rect? VideoIcon;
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
                    VideoIcon = new Rect((int)args[2], (int)args[3], (int)args[4], (int)args[5]);
                    break;
                case "hiddenVideoIcon":
                    VideoIcon = null;
                    break;
                case "checkVideoIconClick":
                    float x = (float)args[0], y = (float)args[1];
                    return VideoIcon is Rect icon && x >= icon.xMin && x < icon.xMax && y >= icon.yMin && y < icon.yMax;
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
