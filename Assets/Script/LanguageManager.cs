/*
 * Sets the localization code to FR, DE or EN. If the language key is present, the code comes from
 * the saved Player_Language index. If the key is absent, the device language decides and the index
 * is saved. A player whose progress is past the very start gets the key created on the first
 * check, which forces the saved-index path. Either branch ends with Language.SwitchLanguage and
 * logs the chosen code.
 */
using TalvoZa;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    public void CheckLanguage()
    {
        // Progress counts when world + level + subworld is above 1, or when world or subworld
        // equals 1. For example, world 0, subworld 0, level 1 sums to 1 and does not qualify.
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentWorld + AppFacade.Instance.GetDataManager().LevelData.CurrentLevel + AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld > 1
            || AppFacade.Instance.GetDataManager().LevelData.CurrentWorld == 1
            || AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld == 1
            ) 
        {
            //老玩家
            if (CPlayerPrefs.GetInt("OldPlayer", 0) == 0)
            {
                CPlayerPrefs.SetInt("Player_Languages_info_word", 0);
            }
        }

        // Written after the check, so the key for a player with progress is created at most once
        // per stored prefs.
        CPlayerPrefs.SetInt("OldPlayer", 1);

        // Only the presence of the key matters here; the value stored in it is never read.
        if (CPlayerPrefs.HasKey("Player_Languages_info_word"))
        {
            int LanguagesIndex = AppFacade.Instance.GetDataManager().PlayerData.Player_Language;
            // Any index other than 1 or 2, including the 3 saved for English below, maps to EN.
            if (LanguagesIndex == 1)
            {
                Language.settings.defaultLangCode = "FR";
            }
            else if (LanguagesIndex == 2)
            {
                Language.settings.defaultLangCode = "DE";
            }
            else
            {
                Language.settings.defaultLangCode = "EN";
            }
            Language.SwitchLanguage();
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.French)
            {
                Language.settings.defaultLangCode = "FR";

                AppFacade.Instance.GetDataManager().PlayerData.Player_Language = 1;
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                Language.settings.defaultLangCode = "DE";
                AppFacade.Instance.GetDataManager().PlayerData.Player_Language = 2;
            }
            else
            {
                Language.settings.defaultLangCode = "EN";
                
                AppFacade.Instance.GetDataManager().PlayerData.Player_Language = 3;
            }
            Language.SwitchLanguage();
        }
        Log.Error("确定词库" + Language.settings.defaultLangCode);
    }

}
