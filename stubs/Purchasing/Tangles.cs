// Stands in for the key classes Unity IAP's obfuscator generates (AppleTangle, GooglePlayTangle): they hold no key.
namespace UnityEngine.Purchasing.Security
{
    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
