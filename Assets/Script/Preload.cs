/*
 * Prepares saved preferences once local config has loaded. It seeds defaults for several score and
 * progress keys only when they are absent, and it stores the device identifier as the user ID if
 * none exists. It also grants two specific hints once per app version.
 */
using UnityEngine;

public class Preload
{
    public static void Init()
    {
        KeyPreload();

        DataPreOperation();

    }

    static void KeyPreload()
    {
        if (!CPlayerPrefs.HasKey("All_PlayerScore"))
        {

            CPlayerPrefs.SetInt("All_PlayerScore", 0);
        }

        if (!CPlayerPrefs.HasKey("noviceguidance_firstlevel"))
        {

            CPlayerPrefs.SetBool("noviceguidance_firstlevel", false);
        }

        if (!CPlayerPrefs.HasKey("passlevel_day_average"))
        {

            CPlayerPrefs.SetInt("passlevel_day_average", 0);
        }

        if (!CPlayerPrefs.HasKey("passlevel_day1"))
        {

            CPlayerPrefs.SetInt("passlevel_day1", 0);
        }

        if (!CPlayerPrefs.HasKey("Playerscore"))
        {

            CPlayerPrefs.SetInt("Playerscore", 0);
        }

        if (CUtils.GetUserID().Length == 0)
        {
            CUtils.SetUserID(SystemInfo.deviceUniqueIdentifier);
        }
    }


    static void DataPreOperation()
    {
        // A stored version that differs from the current one resets the flag, so the check below
        // grants the reward again.
        if (CPlayerPrefs.GetString("give_update_reward_version") != IronSourceAgent.GetVersionId())
        {
            CPlayerPrefs.SetBool("give_update_reward", false);  //每次更改版本号 赠送限享技能
        }

        if (!CPlayerPrefs.GetBool("give_update_reward", false))
        {
            GiveUpdateReward();
        }
        
    }


    static void GiveUpdateReward()
    {
        AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintCount(2);
        // The version and the flag are recorded together, so no further grant happens until the
        // version id changes.
        CPlayerPrefs.SetString("give_update_reward_version", IronSourceAgent.GetVersionId());
        CPlayerPrefs.SetBool("give_update_reward", true);
    }

}
