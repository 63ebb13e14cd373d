/*
 * Selects the config row for the current player in three steps. The player tag from the business
 * data serves as the user level, UserLevelMap maps that level to a config name, and ConfigRows are
 * searched for the row with that name. Each section property (ads, store, rewards, difficulty,
 * rate dialog) repeats this lookup on every read and returns null when no row is found.
 * UserLevelConfigData must be assigned before use, since Initilize does nothing. GetAllIapItems
 * groups store items by product id across all rows, while GetPurchasedItemCountByType reads
 * AllIapItems, which is set separately.
 */
using System;
using System.Collections.Generic;
using TalvoZa;

public class UserConfigData
{
    public bool isOnlineConfig = false;
    private UserLevelConfigData _userLevelConfigData;
    public UserLevelConfigData UserLevelConfigData
    {
        get
        {
            return _userLevelConfigData;
        }
        set
        {
            _userLevelConfigData = value;
        }
    }
    public void Initilize()
    {
    }
    /// <summary>
    /// The tag's string form is what UserLevelMap entries are compared against, so both must use
    /// the same text.
    /// </summary>
    string GetCurrentUserLevel()
    {
        return AppFacade.Instance.GetDataManager().BusinessData.PlayerTag.ToString();
}
    /// <summary>
    /// Returns the ConfigName of the first matching pair, or an empty string. With
    /// UserLevelConfigData unset, the access here throws a NullReferenceException.
    /// </summary>
    string _GetUserConfigName(string userLevel)
    {
        foreach (UserLevelConfigPair pair in _userLevelConfigData.UserLevelMap)
        {
            if (pair.UserLevel.Equals(userLevel))
            {
                return pair.ConfigName;
            }
        }
        return string.Empty;
    }

    public UserConfig GetCurrentUserConfig()
    {
        string userLevel = GetCurrentUserLevel();

        if (userLevel == null) return null;

        // Checked before _GetUserConfigName, which would otherwise throw on an unset config.
        if (_userLevelConfigData == null)
        {
            return null;
        }

        string configName = _GetUserConfigName(userLevel);

        foreach (UserConfig config in _userLevelConfigData.ConfigRows)
        {
            if (config.ConfigName.Equals(configName))
            {
                return config;
            }
        }
        // The fallback repeats the same name lookup through GetUserConfig, reading the tag again;
        // if the tag is unchanged, it returns null.
        return GetUserConfig(GetCurrentUserLevel());
    }

    /// <summary>
    /// Unlike GetCurrentUserConfig, this does not check UserLevelConfigData, so calling it before
    /// assignment throws. An unmapped level yields an empty name, which normally matches no row, so
    /// the result is null.
    /// </summary>
    public UserConfig GetUserConfig(string userLevel)
    {
        if (userLevel == null) return null;
        string configName = _GetUserConfigName(userLevel);

        foreach (UserConfig config in _userLevelConfigData.ConfigRows)
        {
            if (config.ConfigName.Equals(configName))
            {
                return config;
            }
        }
        return null;
    }

    public UserConfigADs ADsConfig
    {
        get
        {
            UserConfig userConfig = GetCurrentUserConfig();
            if (userConfig == null) return null;
            return userConfig.ConfigADs;
        }
    }

    public IapStore IapStore
    {
        get
        {
            UserConfig userConfig = GetCurrentUserConfig();
            if (userConfig == null) return null;
            return userConfig.ConfigStoreData;
        }
    }

    /// <summary>
    /// 获取最新奖励配置
    /// </summary>
    /// <value>The reward config.</value>
    public UserConfigGiftReward RewardConfig
    {
        get
        {
            UserConfig userConfig = GetCurrentUserConfig();
            if (userConfig == null) return null;
            return userConfig.ConfigGiftReward;
        }
    }

    /// <summary>
    /// Looks up by the given tag, not the current player. A matched row without ConfigGiftReward
    /// throws here instead of returning null.
    /// </summary>
    public UserConfigDailySign GetDailySign(string playTag)
    {
        UserConfig userConfig = GetUserConfig(playTag);
        if (userConfig == null) return null;
        return userConfig.ConfigGiftReward.DailySign;
    }

    public UserConfigLevelDifficulty LevelDifficultyConfig
    {
        get
        {
            UserConfig userConfig = GetCurrentUserConfig();
            if (userConfig == null) return null;
            return userConfig.ConfigLevelDifficulty;
        }
    }

    public ConfigRateDialog ConfigRateDialog
    {
        get
        {
            UserConfig userConfig = GetCurrentUserConfig();
            if (userConfig == null) return null;
            return userConfig.ConfigRateDialog;
        }
    }

    public Dictionary<string, List<IapItem>> AllIapItems { get; set; }

    /// <summary>
    /// Items are gathered in row order, and an attached item goes under its own product id. For
    /// example, item A with attached item B, listed in two rows, gives A mapped to [A, A] and B
    /// mapped to [B, B].
    /// </summary>
    public Dictionary<string, List<IapItem>> GetAllIapItems()
    {
        Dictionary<string, List<IapItem>> result = new Dictionary<string, List<IapItem>>();
        // Returns an empty dictionary instead of null, so callers can still iterate.
        if (this.UserLevelConfigData == null)
        {
            Log.Error("GetAllIapItems UserLevelConfigData is null", null);
            return result;
        }

        for (int i = 0; i < this.UserLevelConfigData.ConfigRows.Length; ++i)
        {
            UserConfig uc = this.UserLevelConfigData.ConfigRows[i];
            for (int j = 0; j < uc.ConfigStoreData.listStore.Count; ++j)
            {
                IapItemList list = uc.ConfigStoreData.listStore[j];
                for (int idx = 0; idx < list.listItems.Count; idx++)
                {
                    IapItem item = list.listItems[idx];
                    if (!result.ContainsKey(item.productId))
                    {
                        List<IapItem> list2 = new List<IapItem>();
                        list2.Add(item);
                        result.Add(item.productId, list2);
                    }
                    else
                    {
                        List<IapItem> list2 = result[item.productId];
                        list2.Add(item);
                        result[item.productId] = list2;
                    }

                    if (item.attacthItem != null)
                    {
                        if (!result.ContainsKey(item.attacthItem.productId))
                        {
                            List<IapItem> list2 = new List<IapItem>();
                            list2.Add(item.attacthItem);
                            result.Add(item.attacthItem.productId, list2);
                        }
                        else
                        {
                            List<IapItem> list2 = result[item.attacthItem.productId];
                            list2.Add(item.attacthItem);
                            result[item.attacthItem.productId] = list2;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// AllIapItems must be assigned first, or this throws. iapType is parsed with int.Parse, so a
    /// non-numeric value throws FormatException. An item that appears several times is counted once
    /// for each purchased appearance.
    /// </summary>
    public int GetPurchasedItemCountByType(IapType type)
    {
        int count = 0;
        foreach (var key in this.AllIapItems.Keys)
        {
            List<IapItem> list = this.AllIapItems[key];
            for (int i = 0; i < list.Count; ++i)
            {
                IapType t = (IapType)int.Parse(list[i].iapType);
                if (list[i].isPurchaserSucceed && t == type)
                {
                    count++;
                }
            }
        }
        return count;
    }
}
