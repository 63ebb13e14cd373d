/*
 * Holds the game's data objects in one MonoBehaviour and hands each one out through a property
 * that builds and initializes it the first time it is read, so callers never get an uninitialized
 * instance. The Init coroutine builds nine of them up front in a fixed order and yields
 * loading-progress values to CUtils.SetLoadText between steps. Any object already created by an
 * earlier property read is left as it is. GetGameLevel combines BusinessData, CurrencyData,
 * LevelData and WordData to choose between the normal level source and a harder attach source.
 * GetMaxPriceIapItem matches ShopData's purchases against the configured packs. Player prefs are
 * flushed when the object is destroyed and on every focus change.
 */
using UnityEngine;
using System.Collections;
using com.adjust.sdk;
using System.Collections.Generic;
using TalvoZa;
using UnityEngine.SceneManagement;
using SimpleJson;

/// <summary>
/// 数据管理
/// </summary>
public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Backing fields for the lazily built properties below; null means not yet created, and each
    /// getter or Init fills it once.
    /// </summary>
    private WordData m_WordData;
    private CurrentActivityData m_CurrentActivityData;

    private GatherData m_GatherData;
    private RankData m_RankData;

    /// <summary>
    /// Created and given Initilize on first read, and later reads return the same instance; Init
    /// never builds it, so its first use pays the setup cost.
    /// </summary>
    public WordData WordData
    {
        get
        {
            if (m_WordData == null)
            {
                m_WordData = new WordData();
                m_WordData.Initilize();
            }

            return m_WordData;

        }
    }

    /// <summary>
    /// Same lazy pattern as WordData, and also left out of Init.
    /// </summary>
    public CurrentActivityData CurrentActivityData
    {
        get
        {
            if (m_CurrentActivityData == null)
            {
                m_CurrentActivityData = new CurrentActivityData();

                m_CurrentActivityData.Initilize();
            }

            return m_CurrentActivityData;
        }
    }

    /// <summary>
    /// Uses Init rather than Initilize; it is also built at the end of Init, with no progress step
    /// after it.
    /// </summary>
    public GatherData GatherData
    {
        get
        {
            if (m_GatherData == null)
            {
                m_GatherData = new GatherData();

                m_GatherData.Init();
            }

            return m_GatherData;
        }
    }
    public RankData RankData
    {
        get
        {
            if (m_RankData == null)
            {
                m_RankData = new RankData();

                m_RankData.Init();
            }

            return m_RankData;
        }
    }

    /// <summary>
    /// Assigned from outside; it stays null until something sets it, unlike the lazily built
    /// properties.
    /// </summary>
    public IronSourceData SourceData { get; set; }


    private ReportWordData _reportWordData;

    /// <summary>
    /// The getter creates a bare instance with no initialization call. The setter can replace it,
    /// even with null, and the next read then creates a fresh one.
    /// </summary>
    public ReportWordData ReportWordData
    {
        get
        {
            if (_reportWordData == null)
            {
                _reportWordData = new ReportWordData();
            }
            return _reportWordData;
        }

        set
        {
            _reportWordData = value;
        }
    }

    /// <summary>
    /// Plain auto-properties like this and the two background lists below are null until assigned
    /// elsewhere; no getter creates them.
    /// </summary>
    public NetSuperData NetData { get; set; }




    public OnlineBackgroundList ListBackgroundData { get; set; }

    public LocalBackgroundEffectList ListBackgroundEffectData { get; set; }

    private PurchaseData m_PurchaseData;
    /// <summary>
    /// 商城数据；IAP
    /// </summary>
    public PurchaseData ShopData
    {
        get
        {
            if (m_PurchaseData == null)
            {
                m_PurchaseData = new PurchaseData();
                m_PurchaseData.Initilize();
            }
            return m_PurchaseData;
        }
    }

    private PlayerData m_PlayerData;
    /// <summary>
    /// 玩家数据
    /// </summary>
    public PlayerData PlayerData
    {
        get
        {
            if (m_PlayerData == null)
            {
                m_PlayerData = new PlayerData();
                m_PlayerData.Initilize();
            }
            return m_PlayerData;
        }
    }

    private BusinessData m_BusinessData;
    /// <summary>
    /// 商务数据
    /// </summary>
    public BusinessData BusinessData
    {
        // Init never builds this one; GetGameLevel and GetMaxPriceIapItem read ConfigData through
        // it, so their first call can trigger Initilize.
        get {
            if (m_BusinessData == null)
            {
                m_BusinessData = new BusinessData();
                m_BusinessData.Initilize();
            }
            return m_BusinessData;
        }
    }
    private LevelData m_LevelData;
    /// <summary>
    /// ,关卡数据
    /// </summary>
    public LevelData LevelData
    {
        get
        {
            if (m_LevelData == null)
            {
                m_LevelData = new LevelData();
                m_LevelData.Initilize();
            }
            return m_LevelData;
        }
    }
    private SkillData m_SkillData;
    /// <summary>
    /// 技能数据
    /// </summary>
    public SkillData SkillData
    {
        get
        {
            if (m_SkillData == null)
            {
                m_SkillData = new SkillData();
                m_SkillData.Initilize();
            }

            return m_SkillData;
        }
    }
    private AdvertisementData m_AdData;
    /// <summary>
    /// 广告数据
    /// </summary>
    public AdvertisementData AdData
    {
        get
        {

            if (m_AdData == null)
            {
                m_AdData = new AdvertisementData();
                m_AdData.Initilize();
            }
            return m_AdData;
        }
    }


    private CurrencyData m_CurrencyData;
    /// <summary>
    /// 游戏币数据
    /// </summary>
    public CurrencyData CurrencyData
    {

        get
        {


            if (m_CurrencyData == null)
            {
                m_CurrencyData = new CurrencyData();
                m_CurrencyData.Initilize();
            }
            return m_CurrencyData;
        }

    }

    private ProcessData m_processdata;

    /// <summary>
    /// Lazy like the others and not part of Init.
    /// </summary>
    public ProcessData ProcessData
    {
        get
        {
            if (m_processdata == null)
            {
                m_processdata = new ProcessData();
                m_processdata.Initilize();
            }
            return m_processdata;
        }
    }


    private FireBaseData m_firebasedata;

    /// <summary>
    /// Not built by Init; DataSyncManager reads FBUserID through it, which creates it on first
    /// access.
    /// </summary>
    public FireBaseData FireBaseData
    {
        get
        {
            if (m_firebasedata == null)
            {
                m_firebasedata = new FireBaseData();
                m_firebasedata.Initilize();
            }
            return m_firebasedata;
        }
    }




    private PiggyBankData m_PiggyBankData;
    /// <summary>
    /// 小猪存钱罐数据
    /// </summary>
    public PiggyBankData PiggyBankData
    {
        get
        {
            if (m_PiggyBankData == null)
            {
                m_PiggyBankData = new PiggyBankData();
                m_PiggyBankData.Initilize();
            }
            return m_PiggyBankData;
        }
    }
    


    /// <summary>
    /// 数据初始化
    /// </summary>
    /// <returns></returns>
    public IEnumerator Init()
    {
        // Each step tests the field, not the property, so an instance already made by a property
        // read is not rebuilt; the order here fixes the order of Initilize calls, PurchaseData
        // first.
        if (m_PurchaseData == null)
        {
            m_PurchaseData = new PurchaseData();
            m_PurchaseData.Initilize();
        }
        // Progress values rise 8, 13, 20, 25, 30, 35 and 38 as each object is ready; GatherData
        // and RankData add no step, so the coroutine ends at 38.
        yield return CUtils.SetLoadText(8);

        if (m_PlayerData == null)
        {
            m_PlayerData = new PlayerData();
            m_PlayerData.Initilize();
        }
        yield return CUtils.SetLoadText(13);//+5%
        if (m_SkillData == null)
        {
            m_SkillData = new SkillData();
            m_SkillData.Initilize();
        }
        yield return CUtils.SetLoadText(20);//+7%

        if (m_LevelData == null)
        {
            m_LevelData = new LevelData();
            m_LevelData.Initilize();
        }
        yield return CUtils.SetLoadText(25);//+5%

        if (m_AdData == null)
        {
            m_AdData = new AdvertisementData();
            m_AdData.Initilize();
        }
        yield return CUtils.SetLoadText(30);//+5%

        if (m_CurrencyData == null)
        {
            m_CurrencyData = new CurrencyData();
            m_CurrencyData.Initilize();
        }
        yield return CUtils.SetLoadText(35);//+5%

        if (m_PiggyBankData == null)
        {
            m_PiggyBankData= new PiggyBankData();
            m_PiggyBankData.Initilize();
        }
        yield return CUtils.SetLoadText(38);//+3%

        if (m_GatherData == null)
        {
            m_GatherData = new GatherData();
            m_GatherData.Init();
        }

        if (m_RankData == null)
        {
            m_RankData = new RankData();
            m_RankData.Init();
        }
    }

    /// <summary>
    /// 获取动态关卡数据
    /// </summary>
    public GameLevel GetGameLevel(int worldIndex, int subWorldIndex, int levelIndex)
    {
        // Cleared first so that every path returning a normal level leaves the flag false; only
        // the two branches that return an attach level set it back to true.
        AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel = false;
        // Missing config, missing difficulty settings, or (below) missing attach word data force
        // the normal level and set the type to Easy.
        if (BusinessData.ConfigData == null || BusinessData.ConfigData.GetCurrentUserConfig() == null
            || BusinessData.ConfigData.LevelDifficultyConfig == null)
        {
            //用户分层无数据，则下发全部默认关卡
            Log.Info("用户分层数据空，加载默认关卡");
            LevelData.CurrentLevelType = LevelData.LevelType.Easy;
            return WordData.WordInfo.GetGameLevel(worldIndex, subWorldIndex, levelIndex);
        }
        if (WordData.AttatchWordInfo == null)
        {
            Log.Info("动态关卡数据空，加载默认关卡");
            LevelData.CurrentLevelType = LevelData.LevelType.Easy;
            return WordData.WordInfo.GetGameLevel(worldIndex, subWorldIndex, levelIndex);
        }

        // In the Default case, the first switch to the harder source needs enough coins and enough
        // levels since DynamicLevel. Example: adjust coins 500, adjust index 10, balance 600,
        // CurrentAbsUnlockLevel 30, DynamicLevel 15 gives 600 >= 500 and 30 - 15 = 15 >= 10, so
        // the attach level is used if one exists. With a balance of 400 the break falls through to
        // Easy.
        switch (LevelData.CurrentLevelType)
        {
            case LevelData.LevelType.Default:

                if (CurrencyData.CurrentBalance >= BusinessData.ConfigData.LevelDifficultyConfig.LevelDifficultyAdjustCoins
                    && (LevelData.CurrentAbsUnlockLevel - LevelData.DynamicLevel) >= BusinessData.ConfigData.LevelDifficultyConfig.LevelDifficultyAdjustIndex)
                {
                    GameLevel attachLevel = WordData.AttatchWordInfo.GetGameLevel(worldIndex, subWorldIndex, levelIndex);
                    if (attachLevel != null)
                    {

                        Log.Info("第一次进入动态关卡");

                        // Records the unlock level where the hard source started; this is the
                        // baseline for the gap test in the Default case.
                        LevelData.DynamicLevel = LevelData.CurrentAbsUnlockLevel;
                        LevelData.CurrentLevelType = LevelData.LevelType.Hard;
                        AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel = true;
                        return attachLevel;
                    }

                }
                break;
            // No branch in this method moves Easy back to Default or Hard, so once set it keeps
            // returning normal levels.
            case LevelData.LevelType.Easy:
                //普通关直接返回
                return WordData.WordInfo.GetGameLevel(worldIndex, subWorldIndex, levelIndex);
            // Hard keeps using the attach source as long as it has a level for these indices; a
            // missing one drops to Easy at the end.
            case LevelData.LevelType.Hard:
                //到了高级关
                GameLevel _attachLevel = WordData.AttatchWordInfo.GetGameLevel(worldIndex, subWorldIndex, levelIndex);
                if (_attachLevel != null)
                {
                    Log.Info("再次进入动态关卡");
                    LevelData.DynamicLevel = LevelData.CurrentAbsUnlockLevel;
                    LevelData.CurrentLevelType = LevelData.LevelType.Hard;
                    AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel = true;
                    return _attachLevel;
                }
                break;

        }
        // Reached from Default when either test fails or no attach level exists, and from Hard
        // when the attach level is missing.
        LevelData.CurrentLevelType = LevelData.LevelType.Easy;
        return WordData.WordInfo.GetGameLevel(worldIndex, subWorldIndex, levelIndex);


    }

    // 获取用户购买过的最高档价格礼包
    public IapItem GetMaxPriceIapItem()
    {
        // Returns null when there is no user config or pack map, and also when no purchased key is
        // found in the map.
        if(BusinessData.ConfigData == null || BusinessData.ConfigData.GetCurrentUserConfig() == null){
            return null;
        }

        // 获取该用户配置下的所有礼包项
        Dictionary<string, List<IapItem>> allItems = BusinessData.ConfigData.AllIapItems;

        if(allItems == null){
            return null;
        }

        // 最高价礼包包ID
        IapItem maxPriceItem = null;

        // Only the first item of each matched list counts. It replaces the current best only when
        // both items have a product and its localizedPrice is strictly higher. Example: purchases
        // keyed A (first item 4.99) then B (9.99) give B. If the first item chosen has no product,
        // it is never replaced.
        foreach (var item in ShopData.PurchasedItems)
        {
            if(allItems.ContainsKey(item.Key)){
                List<IapItem> items = allItems[item.Key];
                if(items.Count > 0){
                    if(maxPriceItem == null){
                        maxPriceItem = items[0];
                    }else{
                        if(maxPriceItem.product != null 
                            && items[0].product != null 
                            && items[0].product.metadata.localizedPrice > maxPriceItem.product.metadata.localizedPrice)
                        {
                            maxPriceItem = items[0];
                        }
                    }
                }
            }
        }
        return maxPriceItem;
    }

    private IapEncryptData m_IapEncryptData;
    /// <summary>
    /// 支付加密数据
    /// </summary>
    public IapEncryptData IapEncryptData
    {
        // Created without initialization on first read; the setter lets callers swap it out.
        get
        {
            if (m_IapEncryptData == null)
            {
                m_IapEncryptData = new  IapEncryptData();
            }
            return m_IapEncryptData;
        }

        set
        {
            m_IapEncryptData = value;
        }


    }

    /// <summary>
    /// 网络请求加密数据
    /// </summary>
    public NetSuperData IapNetData { get; set; }

    void OnDestroy()
    {
        // Flushes buffered prefs when this object is destroyed.
        CPlayerPrefs.Save();
    }

    void OnApplicationFocus(bool focus)
    {
        // Runs on every focus change, gained or lost, so prefs are also written when the app goes
        // to the background.
        CPlayerPrefs.Save();
    }
}
