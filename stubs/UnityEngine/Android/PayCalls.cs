// Stands in for the Java billing class com.aug_payfunc.aug_paysdk.PayCalls: every charge answers unpaid ("0,<payid>") unless a test sets AnswerPaid.
using System.Collections.Generic;

namespace UnityEngine.Android
{
    public static class PayCalls
    {
        /// <summary>Test-only switch: when true, doCharge reports "1,&lt;payid&gt;" (paid) to the pay handler, else "0,&lt;payid&gt;" (unpaid). Nothing in the game or the start sets it.</summary>
        public static bool AnswerPaid;
        /// <summary>Name of the GameObject given by setHandleName ("PayCallback").</summary>
        public static string HandleName;
        /// <summary>Every call as "method arg, arg" (for tests).</summary>
        public static readonly List<string> Calls = new List<string>();

        internal static object Invoke(string method, object[] args)
        {
            Calls.Add(method + " " + string.Join(", ", args ?? new object[0]));
            if (method == "setHandleName")
            {
                HandleName = (string)args[0];
            }
            else if (method == "doCharge")
            {
                UnityCallAug.SendMessage(HandleName, "handleResult", (AnswerPaid ? "1," : "0,") + args[0]);
            }
            return null;
        }
    }
}
