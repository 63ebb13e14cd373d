/// <summary>
/// The word-library languages as stored in "Player_Languages_info_word" (see LanguageManager).
/// </summary>
public static class LanguagesManager
{
    public enum Languages
    {
        LAN_EN,
        LAN_FR,
        LAN_DE,
    }
}
