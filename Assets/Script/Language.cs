using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Localised texts. The table of settings.defaultLangCode is read from
/// Resources/language/&lt;code&gt;.json (a JSON object of key to text); a missing key returns
/// the key itself.
/// </summary>
public static class Language
{
    public class Settings
    {
        /// <summary>EN, FR or DE.</summary>
        public string defaultLangCode = "EN";
    }

    public static Settings settings = new Settings();

    private static Dictionary<string, string> s_texts;

    /// <summary>
    /// Loads the table of settings.defaultLangCode.
    /// </summary>
    public static void SwitchLanguage()
    {
        TextAsset asset = Resources.Load<TextAsset>("language/" + settings.defaultLangCode.ToLowerInvariant());
        s_texts = asset != null
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text)
            : new Dictionary<string, string>();
    }

    public static string Get(string key)
    {
        if (s_texts == null)
        {
            SwitchLanguage();
        }
        string text;
        return key != null && s_texts.TryGetValue(key, out text) ? text : key;
    }
}
