/*
 * Keeps the player's level position, unlock progress, life count and game mode, mirroring most
 * values to CPlayerPrefs. Initilize must run first: it loads the fields from prefs, writing
 * defaults for missing keys, and builds the GameLevelData that LoadGameLevel later drives
 * according to gameMode. Each persisted property's setter updates the field and its pref key
 * together, so assigning a private field directly skips saving. Progress arrays go through
 * CryptoPlayerPrefsX and are read on every access rather than cached.
 */
using System;
using System.Globalization;

public class LevelData : IData
{
    #region GameMode enum
    public enum GameMode
    {
        Classic = 0,
        Daily,
        ButterFly,
    }

    public enum LevelType
    {
        Default = 0,
        Easy = 1,
        Hard = 2,
    }
    #endregion

    private int m_LifeCount;
    private DateTime m_LatestLifeTime;

    private int m_CurrentWorld;
    private int m_CurrentSubWorld;
    private int m_CurrentLevel;
    private int m_DailyLevelIndex;
    private int m_ButterFlyLevelIndex;

    private int m_UnLockedWorld;
    private int m_UnlockedSubWorld;
    private int m_UnlockedLevel;
    private int m_UnlockedMapLevel;

    private GameLevelData m_gameLevelData;

    private GameMode m_gameMode;

    private int m_DynamicLevel;
    private bool m_IsDynamicLevel;

    private LevelType m_CurrentLevelType;

    public LevelData()
    {
    }

    public void Initilize()
    {
        m_CurrentWorld = CPlayerPrefs.GetInt("current_world", 0);
        m_CurrentSubWorld = CPlayerPrefs.GetInt("current_sub_world", 0);

        // Writing 0 when the key is missing makes the key exist afterwards; the read below returns
        // 0 either way.
        if (!CPlayerPrefs.HasKey("current_level"))
            CPlayerPrefs.SetInt("current_level", 0);
        m_CurrentLevel = CPlayerPrefs.GetInt("current_level", 0);
        m_DailyLevelIndex = CPlayerPrefs.GetInt("Daily_level_index", 0);

        if (!CPlayerPrefs.HasKey("unlocked_world"))
            CPlayerPrefs.SetInt("unlocked_world", 0);
        m_UnLockedWorld = CPlayerPrefs.GetInt("unlocked_world", 0);

        if (!CPlayerPrefs.HasKey("unlocked_sub_world"))
            CPlayerPrefs.SetInt("unlocked_sub_world", 0);
        m_UnlockedSubWorld = CPlayerPrefs.GetInt("unlocked_sub_world", 0);

        if (!CPlayerPrefs.HasKey("unlocked_level"))
            CPlayerPrefs.SetInt("unlocked_level", 0);
        m_UnlockedLevel = CPlayerPrefs.GetInt("unlocked_level", 0);

        // -9999 is the value DynamicLevel takes when no key is stored.
        m_DynamicLevel = CPlayerPrefs.GetInt("DynamicLevel", -9999);
        if (!CPlayerPrefs.HasKey("IsDynamicLevel"))
            CPlayerPrefs.SetBool("IsDynamicLevel", false);
        m_IsDynamicLevel = CPlayerPrefs.GetBool("IsDynamicLevel", false);
        // Must follow the unlocked world, sub-world and level reads, because CurrentAbsUnlockLevel
        // is built from them. Going through the property also writes unlocked_maplevel. Example:
        // with nothing unlocked, this gives 0 + 1 - 1 = 0.
        UnlockedMapLevel = CurrentAbsUnlockLevel - 1;

        m_gameLevelData = new GameLevelData();

        // UserId comes from IronSourceAgent.GetIDFA each time Initilize runs and is not read from
        // prefs.
        this.UserId = IronSourceAgent.GetIDFA();

        m_CurrentLevelType = (LevelType)CPlayerPrefs.GetInt("LevelType", (int)LevelType.Default);

        //LifeCount
        m_LifeCount = CPlayerPrefs.GetInt("LifeCount", Const.LifeMaxCount);
        // A missing LatestLifeTime key falls back to a fixed time written in invariant culture,
        // and that same time is also passed to CUtils.ConvertTime.
        m_LatestLifeTime = CUtils.ConvertTime(CPlayerPrefs.GetString("LatestLifeTime", new DateTime(2018, 1, 1, 0, 0, 0).ToString(CultureInfo.InvariantCulture)), new DateTime(2018, 1, 1, 0, 0, 0));
    }

    #region Life Count
    public int LifeCount
    {
        get
        {
            return m_LifeCount;
        }

        set
        {
            m_LifeCount = value;
            CPlayerPrefs.SetInt("LifeCount", value);
        }
    }

    public DateTime LatestLifeTime
    {
        get
        {
            return m_LatestLifeTime;
        }

        set
        {
            m_LatestLifeTime = value;
            CPlayerPrefs.SetString("LatestLifeTime", value.ToString());
        }
    }

    /// <summary>
    /// Ignores zero or negative counts and clamps at Const.LifeMaxCount. LatestLifeTime is stamped
    /// only when the new total stays below the maximum. Example: with a maximum of 5 and a count of
    /// 3, adding 1 gives 4 and updates the time, while adding 2 gives 5 and leaves the time
    /// unchanged.
    /// </summary>
    public void AddLifeCount(int count)
    {
        if (count > 0)
        {
            if ((LifeCount + count) >= Const.LifeMaxCount)
            {
                LifeCount = Const.LifeMaxCount;
            }
            else
            {
                LifeCount = LifeCount + count;
                LatestLifeTime = DateTime.Now;
            }
        }
    }

    /// <summary>
    /// Does nothing when there are not enough lives. When lives were full, LatestLifeTime is
    /// stamped as the count drops below the maximum; otherwise only the count changes.
    /// </summary>
    public void CostLifeCount(int count)
    {
        if (LifeCount < count)
        {
            return;
        }
        else if (LifeCount == Const.LifeMaxCount)
        {
            LifeCount = LifeCount - count;
            LatestLifeTime = DateTime.Now;
        }
        else
        {
            LifeCount = LifeCount - count;
        }
    }
    #endregion
    #region Set Load Level
    public int CurrentWorld
    {
        get
        {
            return m_CurrentWorld;
        }

        set
        {
            m_CurrentWorld = value;
            CPlayerPrefs.SetInt("current_world", value);
        }
    }

    public int CurrentSubWorld
    {
        get
        {
            return m_CurrentSubWorld;
        }

        set
        {
            m_CurrentSubWorld = value;
            CPlayerPrefs.SetInt("current_sub_world", value);
        }
    }

    public int CurrentLevel
    {
        get
        {
            return m_CurrentLevel;
        }

        set
        {
            m_CurrentLevel = value;
            CPlayerPrefs.SetInt("current_level", value);
        }
    }

    public int DailyLevelIndex
    {
        get
        {
            return m_DailyLevelIndex;
        }

        set
        {
            m_DailyLevelIndex = value;
            CPlayerPrefs.SetInt("Daily_level_index", value);
        }
    }

    /// <summary>
    /// This index is held only in memory and is not written to prefs, so it stays 0 after Initilize
    /// until something assigns it.
    /// </summary>
    public int ButterFlyLevelIndex
    {
        get
        {
            return m_ButterFlyLevelIndex;
        }

        set
        {
            m_ButterFlyLevelIndex = value;
        }
    }

    public int UnlockedWorld
    {
        get
        {
            return m_UnLockedWorld;
        }

        set
        {
            m_UnLockedWorld = value;
            CPlayerPrefs.SetInt("unlocked_world", value);
        }
    }

    public int UnlockedSubWorld
    {
        get
        {
            return m_UnlockedSubWorld;
        }

        set
        {
            m_UnlockedSubWorld = value;
            CPlayerPrefs.SetInt("unlocked_sub_world", value);
        }
    }

    public int UnlockedLevel
    {
        get
        {
            return m_UnlockedLevel;
        }

        set
        {
            m_UnlockedLevel = value;
            CPlayerPrefs.SetInt("unlocked_level", value);
        }
    }

    public int UnlockedMapLevel
    {
        get
        {
            return m_UnlockedMapLevel;
        }

        set
        {
            m_UnlockedMapLevel = value;
            CPlayerPrefs.SetInt("unlocked_maplevel", value);
        }
    }

    public string[] DailyLevelProgress
    {
        get
        {
            return CryptoPlayerPrefsX.GetStringArray("Daily_level_progress");
        }

        set
        {
            CryptoPlayerPrefsX.SetStringArray("Daily_level_progress", value);
        }
    }

    public string[] LevelProgress
    {
        get
        {
            return CryptoPlayerPrefsX.GetStringArray("level_progress");
        }

        set
        {
            CryptoPlayerPrefsX.SetStringArray("level_progress", value);
        }
    }

    public GameLevelData gameLevelData
    {
        get
        {
            return m_gameLevelData;
        }
    }

    /// <summary>
    /// gameMode is not persisted. It defaults to Classic and selects the branch taken in
    /// LoadGameLevel.
    /// </summary>
    public GameMode gameMode
    {
        get
        {
            return m_gameMode;
        }
        set
        {
            m_gameMode = value;
        }
    }

    public int DynamicLevel
    {
        get
        {
            return m_DynamicLevel;
        }
        set
        {
            m_DynamicLevel = value;
            CPlayerPrefs.SetInt("DynamicLevel", value);
        }
    }

    public bool IsDynamicLevel
    {
        get
        {
            return m_IsDynamicLevel;
        }
        set
        {
            m_IsDynamicLevel = value;
            CPlayerPrefs.SetBool("IsDynamicLevel", value);
        }
    }


    public LevelType CurrentLevelType
    {
        get
        {
            return m_CurrentLevelType;
        }
        set
        {
            m_CurrentLevelType = value;
            CPlayerPrefs.SetInt("LevelType", (int)value);
        }
    }

    public void LoadGameLevel()
    {
        if (m_gameMode == GameMode.Classic)
        {
            m_gameLevelData.LoadGameLevel(m_CurrentWorld, m_CurrentSubWorld, m_CurrentLevel);
        }
        else if (m_gameMode == GameMode.Daily)
        {
            // Picks the daily level by day of year modulo the daily level count, so day 40 with 30
            // levels gives index 10. A count of zero makes the integer modulo throw.
            DailyLevelIndex = DateTime.Today.DayOfYear % (AppFacade.Instance.GetDataManager().WordData.DailyWordInfo.GetGameLevelCount(0, 0));
            m_gameLevelData.LoadGameLevel(m_DailyLevelIndex);
        }
        else if (m_gameMode == GameMode.ButterFly)
        {
            m_gameLevelData.LoadButterFlyGameLevel(ButterFlyLevelIndex);
        }
        else
        {
            m_gameLevelData.LoadGameLevel(0, 0, 0);
        }
    }

    /// <summary>
    /// Turns world, sub-world and level into a 1-based running number. In world 0 sub-world 0 the
    /// level counts directly, so level 4 gives 5. Later sub-worlds add whole Const.NUM_LEVEL blocks
    /// after the first Const.NUM_FIRSTLEVEL levels, with the -1 leaving the first sub-world out of
    /// the block count. Example: world 0 sub-world 1 level 0 gives 0 * NUM_LEVEL + NUM_FIRSTLEVEL +
    /// 1.
    /// </summary>
    public int CurrentAbsLevel
    {
        get
        {
            if (m_CurrentWorld == 0 && m_CurrentSubWorld == 0)
            {
                return m_CurrentLevel + 1;
            }
            else
            {
                return (m_CurrentWorld * Const.NUM_SUBWORLD + m_CurrentSubWorld - 1) * Const.NUM_LEVEL + Const.NUM_FIRSTLEVEL + m_CurrentLevel + 1;//world1 1&2&3
            }
        }
    }

    /// <summary>
    /// Applies the same formula to the unlocked position; Initilize derives UnlockedMapLevel from
    /// this value.
    /// </summary>
    public int CurrentAbsUnlockLevel
    {
        get
        {
            if (m_UnLockedWorld == 0 && m_UnlockedSubWorld == 0)
            {
                return m_UnlockedLevel + 1;
            }
            else
            {
                return (m_UnLockedWorld * Const.NUM_SUBWORLD + m_UnlockedSubWorld - 1) * Const.NUM_LEVEL + Const.NUM_FIRSTLEVEL + m_UnlockedLevel + 1;//world1 1&2&3
            }
        }
    }

    /// <summary>
    /// True when the current position equals the furthest unlocked one.
    /// </summary>
    public bool IsLastLevel()
    {
        return CurrentWorld == UnlockedWorld && CurrentSubWorld == UnlockedSubWorld && CurrentLevel == UnlockedLevel;
    }

    /// <summary>
    /// Treats level index 17 of sub-world index 4 in the world numbered worldCount - 1 as the end
    /// of the game.
    /// </summary>
    public bool IsFinalLevel()
    {
        return CurrentLevel == 17 && CurrentSubWorld == 4 && CurrentWorld == AppFacade.Instance.GetDataManager().WordData.WordInfo.worldCount - 1;
    }

    /// <summary>
    /// True once UnlockedWorld reaches or passes worldCount, which is one past the last world
    /// index.
    /// </summary>
    public bool HasPassAllLevel()
    {
        return UnlockedWorld >= AppFacade.Instance.GetDataManager().WordData.WordInfo.worldCount;//最后一个世界
    }

    /// <summary>
    /// Index 11 ends world 0 sub-world 0, and index 17 ends every other sub-world.
    /// </summary>
    public bool IsSubWorldLastLevel()
    {
        if (CurrentWorld == 0 && CurrentSubWorld == 0)
        {
            return (CurrentLevel == 11) ? true : false;
        }
        else
        {
            return (CurrentLevel == 17) ? true : false;
        }
    }

    //current sub world index add total
    public int TotalSubWordIndex
    {
        // Gives a 1-based sub-world number across worlds; for example, world 1 sub-world 2 gives
        // NUM_SUBWORLD + 3.
        get
        {
            return CurrentWorld * Const.NUM_SUBWORLD + CurrentSubWorld + 1;
        }
    }


    public string UserId { get; set; }

    #endregion
}
