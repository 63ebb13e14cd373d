// Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): no receipt ever validates.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        DateTime purchaseDate { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        /// <summary>Always throws: the stand-in holds no store key, so it can verify no signature.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt not valid: no store key to verify its signature");
        }
    }
}
