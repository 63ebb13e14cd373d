using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES with this game's own 8-character key, base64 text in. CBC uses the key as IV; ECB is used
/// for the server's initUrl fields.
/// </summary>
public static class DESEncrypt
{
    private static readonly byte[] s_key = Encoding.ASCII.GetBytes("WcRsy8K1");

    public static string DesDecrypt(string text)
    {
        return Decrypt(text, CipherMode.CBC);
    }

    public static string DesDecryptECB(string text)
    {
        return Decrypt(text, CipherMode.ECB);
    }

    private static string Decrypt(string text, CipherMode mode)
    {
        using (DES des = DES.Create())
        {
            des.Mode = mode;
            des.Padding = PaddingMode.PKCS7;
            des.Key = s_key;
            des.IV = s_key;
            using (ICryptoTransform transform = des.CreateDecryptor())
            {
                byte[] input = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(input, 0, input.Length));
            }
        }
    }
}
