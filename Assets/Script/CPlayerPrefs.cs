/*
 * Each typed setter turns its value into invariant-culture text and stores it through SetString;
 * each getter reads through GetString, parses, and falls back to its default. StoreKey and Encrypt
 * use the same key and IV on every call, so a given name always maps to the same stored entry.
 * That is what lets HasKey, GetString and DeleteKey find the entry again.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Typed PlayerPrefs. Every value is kept as text; with Rijndael on (the default) the key and the
/// text are AES-encrypted with this game's own key, so a value is read back in the mode it was
/// written in.
/// </summary>
public static class CPlayerPrefs
{
    private static readonly byte[] s_key = Encoding.ASCII.GetBytes("WordCrossyPrefsK");
    private static readonly byte[] s_iv = Encoding.ASCII.GetBytes("WordCrossyPrefIV");
    /// <summary>
    /// Process-wide and read on every call; it changes both the stored key name and the value, so
    /// entries written under the other setting are not found by name.
    /// </summary>
    private static bool s_useRijndael = true;

    public static void useRijndael(bool use)
    {
        s_useRijndael = use;
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(StoreKey(key));
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(StoreKey(key));
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static void SetString(string key, string value)
    {
        // Null becomes empty text so Encrypt and the UTF-8 encoding always get a string.
        value = value ?? string.Empty;
        PlayerPrefs.SetString(StoreKey(key), s_useRijndael ? Encrypt(value) : value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        // A missing entry returns defaultValue unchanged, which may be null, as the typed getters
        // pass.
        if (!HasKey(key))
        {
            return defaultValue;
        }
        string value = PlayerPrefs.GetString(StoreKey(key));
        return s_useRijndael ? Decrypt(value) : value;
    }

    public static void SetInt(string key, int value)
    {
        SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        int value;
        // GetString yields null for a missing key, and TryParse fails on null or non-numeric text,
        // so both give defaultValue; e.g. stored "42" reads 42, stored "abc" reads the default.
        return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static void SetLong(string key, long value)
    {
        SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static long GetLong(string key, long defaultValue = 0)
    {
        long value;
        return long.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        // "R" keeps enough digits for GetFloat to parse back the same float.
        SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        float value;
        return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static void SetDouble(string key, double value)
    {
        SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public static double GetDouble(string key, double defaultValue = 0d)
    {
        double value;
        return double.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // The default goes in as 1 or 0; any stored nonzero int reads as true.
        return GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    private static string StoreKey(string key)
    {
        return s_useRijndael ? Encrypt(key) : key;
    }

    private static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform encryptor = aes.CreateEncryptor(s_key, s_iv))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            // PlayerPrefs keeps strings, so cipher bytes are stored as base64; with the default
            // CBC and PKCS7 padding, an empty string still fills one 16-byte block, which is 24
            // base64 characters.
            return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }

    private static string Decrypt(string text)
    {
        using (Aes aes = Aes.Create())
        using (ICryptoTransform decryptor = aes.CreateDecryptor(s_key, s_iv))
        {
            byte[] bytes = Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }
}
