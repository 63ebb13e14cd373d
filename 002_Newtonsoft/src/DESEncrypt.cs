using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// DES with this game's own 8-character key, base64 text in and out. CBC uses the key as IV;
/// ECB is used for the server's initUrl fields.
/// </summary>
public static class DESEncrypt
{
    private static readonly byte[] s_key = Encoding.ASCII.GetBytes("WcRsy8K1");

    public static string DesEncrypt(string text)
    {
        return Transform(text, CipherMode.CBC, true);
    }

    public static string DesDecrypt(string text)
    {
        return Transform(text, CipherMode.CBC, false);
    }

    public static string DesEncryptECB(string text)
    {
        return Transform(text, CipherMode.ECB, true);
    }

    public static string DesDecryptECB(string text)
    {
        return Transform(text, CipherMode.ECB, false);
    }

    private static string Transform(string text, CipherMode mode, bool encrypt)
    {
        using (DES des = DES.Create())
        {
            des.Mode = mode;
            des.Padding = PaddingMode.PKCS7;
            des.Key = s_key;
            des.IV = s_key;
            using (ICryptoTransform transform = encrypt ? des.CreateEncryptor() : des.CreateDecryptor())
            {
                byte[] input = encrypt ? Encoding.UTF8.GetBytes(text) : Convert.FromBase64String(text);
                byte[] output = transform.TransformFinalBlock(input, 0, input.Length);
                return encrypt ? Convert.ToBase64String(output) : Encoding.UTF8.GetString(output);
            }
        }
    }
}
