/*
 * Assigns the player to a word-library group and loads the word libraries. HandlePlayerWordGroup
 * classifies the player as organic or not, then picks a group letter by a weighted random draw
 * using probabilities from SourceData.FileInit. It stores that letter only while the player's
 * group is still "Default", so a group that is already assigned persists across later calls.
 * Non-EN languages are forced to group A. The libraries load here only once ABBundleInitFinished
 * is true; otherwise loading is left to a separate LoadWordLib call.
 */
using TalvoZa;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.Networking;

public class WordStockUtils
{
	//5.11 词库分层需求
	public static void HandlePlayerWordGroup()
	{
        bool isOrganics = CheckPlayerIsOrganic();
		string word = "Default";
		// Organic players draw from the two-weight AB list, and non-organic players draw from the
		// three-weight ABC list.
		if (isOrganics)
		{
			//A/B切换
			int randomInt = GetABRandomInt();
			// GetABRandomInt returns only 0 or 1, so organic players land in group A or B; the
			// bounds check keeps "Default" for any index past the string.
			if (randomInt < "ABC".Length) {
                char c = "ABC"[randomInt];
                word = c.ToString();
			}
		}
		else {
			//A/B/C切换
			int randomInt = GetABCRandomInt();
			if (randomInt < "ABC".Length) {
				word = "ABC"[randomInt].ToString();
			}
		}

		// The random draw happens for every language, but outside EN its letter is discarded, and
		// the group is reported only for EN.
		if (IsEnWord()) {
			HandlePlayerWordGroup_SetWordGroup(word);
			ReportDataManager.PlayerWordGroup(isOrganics, AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup);
		}
		else {
			//小语言只有普通词库
			HandlePlayerWordGroup_SetWordGroupA();
        }

		// Without finished bundles, only the group is decided here and the libraries stay as they
		// were.
		if (AppFacade.Instance.GetDataManager().ProcessData.ABBundleInitFinished)
		{
			//加载词库
			LoadWordLib();
        }

    }

	private static void HandlePlayerWordGroup_SetWordGroup(string group)
	{
        // Only a player who is still unassigned is changed; an existing group is kept and just
        // logged.
        if (AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup.Equals("Default"))
        {
            AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup = group;
        }
        TalvoZa.Log.Info("用户词库分层" + AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup);
    }

	private static void HandlePlayerWordGroup_SetWordGroupA()
	{
		if (AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup.Equals("Default"))
		{
			AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup = "A";
		}
		TalvoZa.Log.Info("用户词库强制分层" + AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup);
	}

	public static void LoadWordLib()
	{
		// Replaces all four libraries from CUtils, and each one reads the group and language
		// through its own CUtils call.
		AppFacade.Instance.GetDataManager().WordData.WordInfo = CUtils.GetWordLibWithLanguage();
		AppFacade.Instance.GetDataManager().WordData.DailyWordInfo = CUtils.GetWordLibDailyWordLib();
		AppFacade.Instance.GetDataManager().WordData.AttatchWordInfo = CUtils.GetHardWordLib();
		//5.20 新加一个蝴蝶关
		AppFacade.Instance.GetDataManager().WordData.ButterFlyWordInfo = CUtils.GetButterFlyWordLib();
	}

	public static void LoadResourceWordLib()
    {
        // Loads the main and daily lists from the Resources variants, shares the same hard
        // library, and sets no butterfly library, so ButterFlyWordInfo keeps its prior value.
        AppFacade.Instance.GetDataManager().WordData.WordInfo = CUtils.GetResourcesWordLib();
        AppFacade.Instance.GetDataManager().WordData.DailyWordInfo = CUtils.GetResourceDailyWordLib();
        AppFacade.Instance.GetDataManager().WordData.AttatchWordInfo = CUtils.GetHardWordLib();
    }

	public static bool CheckPlayerIsOrganic()
	{
        // A player is organic if ChannelConversion mentions "organic" but not "non-organic", or if
        // ChannelGroupId does not mention "non-organic"; for example, an empty ChannelGroupId
        // makes the player organic whatever ChannelConversion says.
        if ((AppFacade.Instance.GetDataManager().AdData.ChannelConversion.ToLower().Contains("organic") && !AppFacade.Instance.GetDataManager().AdData.ChannelConversion.ToLower().Contains("non-organic")) || !AppFacade.Instance.GetDataManager().AdData.ChannelGroupId.ToLower().Contains("non-organic"))
        {
            return true;
        }
		return false;
    }

	public static int GetABCRandomInt()
	{
        // Missing config gives index 0, which HandlePlayerWordGroup turns into group A.
        if (AppFacade.Instance.GetDataManager().SourceData == null)
        {
            return 0;
        }
        if (AppFacade.Instance.GetDataManager().SourceData.FileInit == null)
        {
            return 0;
        }
        // Expects a comma-separated weight list such as "50,30,20"; entries beyond the third are
        // ignored.
        string[] array = AppFacade.Instance.GetDataManager().SourceData.FileInit.ENWordABCLibprobability.Split(new char[1]
        {
            ','
        });
        if (array.Length >= 3)
        {
            int result = 0;
            int result2 = 0;
            int result3 = 0;
            bool flag = int.TryParse(array[0], out result);
            bool flag2 = int.TryParse(array[1], out result2);
            bool flag3 = int.TryParse(array[2], out result3);
            // A parse failure is only logged; that weight stays 0 and the draw still goes ahead.
            if (!flag || !flag2 || !flag3)
            {
                TalvoZa.Log.Error("ABC分层数据配置错误");
            }
            int num = result + result2 + result3;
            // Integer Random.Range excludes its maximum, so with "50,30,20" the draw is 0 to 99:
            // 0-49 returns 0, 50-79 returns 1 and 80-99 returns 2. All-zero weights give a draw of
            // 0 that matches no range and falls through to the final return 0.
            int num2 = UnityEngine.Random.Range(0, num);
            if (num2 >= 0 && num2 < result)
            {
                return 0;
            }
            if (num2 < result + result2 && num2 >= result)
            {
                return 1;
            }
            if (num2 < result + result2 + result3 && num2 >= result + result2)
            {
                return 2;
            }
        }
        else
        {
            TalvoZa.Log.Error("ABC分层数据配置错误");
        }
        return 0;
    }

    public static int GetABRandomInt()
    {
        if (AppFacade.Instance.GetDataManager().SourceData == null)
        {
            return 0;
        }
        if (AppFacade.Instance.GetDataManager().SourceData.FileInit == null)
        {
            return 0;
        }
        string[] array = AppFacade.Instance.GetDataManager().SourceData.FileInit.ENWordABLibprobability.Split(new char[1]
        {
            ','
        });
        if (array.Length >= 2)
        {
            int result = 0;
            int result2 = 0;
            bool flag = int.TryParse(array[0], out result);
            bool flag2 = int.TryParse(array[1], out result2);
            if (!flag || !flag2)
            {
                TalvoZa.Log.Error("AB分层数据配置错误");
            }
            int num = result + result2;
            // With "70,30" the draw is 0 to 99: 0-69 returns 0 and 70-99 returns 1.
            int num2 = UnityEngine.Random.Range(0, num);
            if (num2 >= 0 && num2 < result)
            {
                return 0;
            }
            if (num2 < result + result2 && num2 >= result)
            {
                return 1;
            }                                                                        
        }
        else
        {
            TalvoZa.Log.Error("AB分层数据配置错误");
        }
        return 0;
    }

	public static string GetWordGroupInAssetName()
	{
		// An unassigned player maps to "A" for asset names, the same group that non-EN languages
		// are forced into.
		if (AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup.Equals("Default"))
		{
			return "A";
		}
		return AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup;
	}

	private static bool IsEnWord()
	{
		// Only the exact string "EN" counts, since the comparison is ordinal and case-sensitive.
		return Language.settings.defaultLangCode == "EN";
	}
}
