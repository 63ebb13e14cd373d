using Newtonsoft.Json;

/// <summary>
/// Array prefs stored as JSON text through CPlayerPrefs, so CPlayerPrefs.DeleteKey removes them
/// too.
/// </summary>
public static class CryptoPlayerPrefsX
{
    /// <summary>
    /// An empty array when the key is missing.
    /// </summary>
    public static string[] GetStringArray(string key)
    {
        if (!CPlayerPrefs.HasKey(key))
        {
            return new string[0];
        }
        return JsonConvert.DeserializeObject<string[]>(CPlayerPrefs.GetString(key));
    }

    public static void SetStringArray(string key, string[] value)
    {
        CPlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
    }

    public static void SetIntArray(string key, int[] value)
    {
        CPlayerPrefs.SetString(key, JsonConvert.SerializeObject(value));
    }
}
