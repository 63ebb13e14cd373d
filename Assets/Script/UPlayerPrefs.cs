/*
 * A thin pass-through to Unity PlayerPrefs for int values and key checks.
 */
using UnityEngine;

/// <summary>
/// Plain PlayerPrefs ints, stored unencrypted.
/// </summary>
public static class UPlayerPrefs
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        // A missing key returns defaultValue.
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
}
