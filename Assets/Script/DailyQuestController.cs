/*
 * Keeps a daily set of quests persisted in CPlayerPrefs as JSON: a back list of queued entries, a
 * show list of active entries, and finished lists per difficulty. Init loads these, then, when the
 * calendar day has changed since the last refresh, tops the back list up to two Normal and one
 * Special entry from the DailyQuestEasy and DailyQuestHard configs and moves NotClaim entries into
 * the show list up to the same counts. Progress events from AddItemNum reach only Claimed show
 * items; finishing records the item, and the OnItemFinished callback removes it and refills from
 * the back list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TalvoZa;
using UnityEngine;
using Newtonsoft.Json;

public class DailyQuestController : CommonController
{
    /// <summary>
    /// Back-list targets per refresh; the show-list code uses the same 2 and 1 as literals.
    /// </summary>
    const int selectNormalCount = 2;
    const int selctHardCount = 1;

    /// <summary>
    /// The setter also writes to CPlayerPrefs, while LoadConfig fills the field directly so loading
    /// does not write back.
    /// </summary>
    private string _DailyQuestBackList;

    public string DailyQuestBackList
    {
        get
        {
            return _DailyQuestBackList;
        }

        set
        {
            _DailyQuestBackList = value;
            CPlayerPrefs.SetString("dailyQuestBackList", _DailyQuestBackList);
        }
    }
    private string _DailyQuestShowList;

    public string DailyQuestShowList
    {
        get
        {
            return _DailyQuestShowList;
        }

        set
        {
            _DailyQuestShowList = value;
            CPlayerPrefs.SetString("currentShowDailyQuest", _DailyQuestShowList);
        }
    }

    /// <summary>
    /// Last back-list refresh; stays default(DateTime), year 1, until loaded or saved, and
    /// CanRefresh treats year 1 as never refreshed.
    /// </summary>
    DateTime refreshTime;

    /// <summary>
    /// Active quests; entries become Claimed when promoted and are the only ones progress events
    /// update.
    /// </summary>
    List<QuestItem> showItems;

    /// <summary>
    /// Queued entries; refresh adds them as NotClaim and SupplementShowList takes only NotClaim
    /// ones.
    /// </summary>
    List<QuestItem> backItems;

    /// <summary>
    /// Parsed once from the configs and kept; their state decides what can still be picked.
    /// </summary>
    List<QuestItem> normalQuestItems;

    List<QuestItem> hardQuestItems;

    /// <summary>
    /// Completed items by difficulty, persisted so later refreshes can carry their state onto
    /// config entries.
    /// </summary>
    List<QuestItem> finishedNormalLists;
    List<QuestItem> finishedSpecialLists;

    public bool hasAnyItemNeverShow
    {
        get
        {
            bool has = false;
            foreach (var item in showItems)
            {
                if (item.showState == EventQuestItem.ShowingState.Never)
                {
                    has = true;
                    break;
                }
            }
            return has;
        }
    }

    /// <summary>
    /// True when any show item's ItemState is Finished; an empty list gives false.
    /// </summary>
    public bool HasAnyItemFinished
    {
        get
        {
            bool has = false;
            foreach (var item in showItems)
            {
                if (item.ItemState == EventQuestItem.EventQuestItemState.Finished)
                {
                    has = true;
                    break;
                }
            }
            return has;
        }
    }

    public List<QuestItem> ShowItems
    {
        get
        {
            return showItems;
        }
    }

    public override void Init()
    {
        base.Init();
        LoadConfig();
    }

    /// <summary>
    /// Builds a key by joining the two enum names with no separator.
    /// </summary>
    string ComboMapKey(Const.EventQuestType itemType, ComboTypeName comboName)
    {
        return itemType.ToString() + comboName.ToString();
    }
    string CommonMapKey(Const.EventQuestType itemType)
    {
        return itemType.ToString();
    }


    /// <summary>
    /// 加载配置
    /// </summary>
    void LoadConfig()
    {
        TalvoZa.Log.Info("time " + refreshTime + " -->" + refreshTime.Year);

        // Finished lists load first because LoadDatasIfneeded, reached below, iterates them; a
        // null result becomes an empty list.
        finishedNormalLists = JsonConvert.DeserializeObject<List<QuestItem>>(CPlayerPrefs.GetString("finishedDailyQuestNormals"));
        try
        {
            // A parse failure here is only logged; a null field is then replaced by an empty list
            // below.
            finishedSpecialLists = JsonConvert.DeserializeObject<List<QuestItem>>(CPlayerPrefs.GetString("finishedDailyQuestSpecials"));
        }
        catch(Exception ex)
        {
            TalvoZa.Log.Info(ex);
        }
        
        if (finishedNormalLists == null)
        {
            finishedNormalLists = new List<QuestItem>();
        }
        if (finishedSpecialLists == null)
        {
            finishedSpecialLists = new List<QuestItem>();
        }

        _DailyQuestBackList = CPlayerPrefs.GetString("dailyQuestBackList");
        backItems = JsonConvert.DeserializeObject<List<QuestItem>>(_DailyQuestBackList);
        _DailyQuestShowList = CPlayerPrefs.GetString("currentShowDailyQuest");
        showItems = JsonConvert.DeserializeObject<List<QuestItem>>(_DailyQuestShowList);
        if (backItems == null)
        {
            backItems = new List<QuestItem>();
        }
        else
        {
            TalvoZa.Log.Info(">>>> DQ从本地缓存获取后备队列 " + backItems.Count);
        }
        if (showItems == null)
        {
            showItems = new List<QuestItem>();
        }
        else
        {
            TalvoZa.Log.Info(">>>> DQ从本地缓存获取展示条目");
            // Deserialized show items get OnItemFinished registered through SetAction, as
            // SupplementShowList does for newly promoted items.
            foreach (var item in showItems)
            {
                item.SetAction(OnItemFinished);
            }
        }

        #region 刷新时间
        // Stored via DateTime.ToBinary; 0 means never saved and leaves refreshTime at its default,
        // so CanRefresh allows a refresh.
        long dailyQuestTime = CPlayerPrefs.GetLong("refreshDailyQuestTime");
        if (dailyQuestTime != 0)
        {
            refreshTime = DateTime.FromBinary(dailyQuestTime);
        }
        #endregion
        // Refresh runs before supplementing so entries added to the back list today can fill free
        // show slots at once.
        UpdateBackListWithSynchroState(true);
        SupplementShowListFromBackList();
    }
    protected override void FinishAcombo(ComboTypeName typeName)
    {
        base.FinishAcombo(typeName);
        // Only Claimed combo items with the same ComboName advance, by one each; the show list is
        // saved only if at least one matched.
        bool hasSave = false;
        foreach (var item in showItems)
        {
            if (item.itemType == Const.EventQuestType.COMBO && item.ComboName == typeName && item.itemState == EventQuestItem.EventQuestItemState.Claimed)
            {
                hasSave = true;
                item.addSubTaskCount(1);
                
                // Every matching item reaching completion is passed to HasFinishedQuest, which
                // appends and persists it.
                if (item.EventQuestItemFinished())
                {
                    this.HasFinishedQuest(item);
                }
            }
        }
        if (hasSave)
        {
            SaveShowList();
        }
    }
    protected override void PassedLevel()
    {
        TalvoZa.Log.Info(">>>> dailyquest PassedLevel");
        base.PassedLevel();
        bool hasSave = false;
        foreach (var item in showItems)
        {
            if (item.itemType == Const.EventQuestType.LEVEL && item.itemState == EventQuestItem.EventQuestItemState.Claimed)
            {
                hasSave = true;
                item.addSubTaskCount(1);
                if (item.EventQuestItemFinished())
                {
                    this.HasFinishedQuest(item);
                }
            }
        }
        if (hasSave)
        {
            SaveShowList();
        }
    }
    protected override void GetBonus()
    {
        base.GetBonus();
        bool hasSave = false;
        foreach (var item in showItems)
        {
            if (item.itemType == Const.EventQuestType.BOUNS && item.itemState == EventQuestItem.EventQuestItemState.Claimed)
            {
                hasSave = true;
                item.addSubTaskCount(1);
                if (item.EventQuestItemFinished())
                {
                    this.HasFinishedQuest(item);
                }
            }
        }
        if (hasSave)
        {
            SaveShowList();
        }
    }
    protected override void GetCoin(int coinCount)
    {
        base.GetCoin(coinCount);
        bool hasSave = false;
        foreach (var item in showItems)
        {
            if (item.itemType == Const.EventQuestType.COIN && item.itemState == EventQuestItem.EventQuestItemState.Claimed)
            {
                hasSave = true;
                // Coin items advance by the amount received rather than by one, e.g. gains of 40
                // then 60 add 100 in total.
                item.addSubTaskCount(coinCount);
                if (item.EventQuestItemFinished())
                {
                    this.HasFinishedQuest(item);
                }
            }
        }
        if (hasSave)
        {
            this.SaveShowList();
        }
    }
    protected override void GetScore(int scoreCount)
    {
        base.GetScore(scoreCount);
        bool hasSave = false;
        foreach (var item in showItems)
        {
            if (item.itemType == Const.EventQuestType.SCORE && item.itemState == EventQuestItem.EventQuestItemState.Claimed)
            {
                hasSave = true;
                // Score items likewise advance by the amount passed in.
                item.addSubTaskCount(scoreCount);
                if (item.EventQuestItemFinished())
                {
                    this.HasFinishedQuest(item);
                }
            }
        }
        if (hasSave)
        {
            this.SaveShowList();
        }
    }
    protected override void InviteFriend(int count)
    {
        base.InviteFriend(count);
        bool hasSave = false;
        foreach (var item in showItems)
        {
            if (item.itemType == Const.EventQuestType.INVITEDFRIENDS && item.itemState == EventQuestItem.EventQuestItemState.Claimed)
            {
                hasSave = true;
                // Invite items advance by one per event, whatever count was passed.
                item.addSubTaskCount(1);
                if (item.EventQuestItemFinished())
                {
                    HasFinishedQuest(item);
                }
            }
        }
        if (hasSave)
        {
            this.SaveShowList();
        }
    }
    /// <summary>
    /// 当有quest结束时被调用
    /// </summary>
    /// <param name="qt"></param>
    public void HasFinishedQuest(QuestItem qt)
    {
        TalvoZa.Log.Info(">>>> HasFinishedQuest " + qt);
        // Normal and Special items go to separate lists, each saved whole as JSON under its own
        // key; any other degree is not recorded.
        if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Normal)
        {
            finishedNormalLists.Add(qt);
            CPlayerPrefs.SetString("finishedDailyQuestNormals", JsonConvert.SerializeObject(finishedNormalLists));
        }
        else if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Special)
        {
            finishedSpecialLists.Add(qt);
            CPlayerPrefs.SetString("finishedDailyQuestSpecials", JsonConvert.SerializeObject(finishedSpecialLists));
        }
    }
    /// <summary>
    /// 是否还有未播放动画的条目
    /// </summary>
    /// <returns></returns>
    public bool HasItemNeverShow()
    {
        bool has = false;
        foreach (var item in showItems)
        {
            if (item.showState == EventQuestItem.ShowingState.Never)
            {
                has = true;
                break;
            }
        }
        return has;
    }
    /// <summary>
    /// 所有条目都播放动画
    /// </summary>
    public void AllItemShowed()
    {
        // Saving only on change avoids rewriting the show list when all items were already shown.
        bool hasChanged = false;
        foreach (var item in showItems)
        {
            if (item.showState == EventQuestItem.ShowingState.Never)
            {
                item.showState = EventQuestItem.ShowingState.Showed;
                hasChanged = true;
            }
        }
        if (hasChanged)
        {
            SaveShowList();
        }
    }

    public void GoToMapScene()
    {
        // Same refresh-then-supplement sequence as LoadConfig, so returning to the map picks up a
        // new day's quests.
        UpdateBackListWithSynchroState(true);
        SupplementShowListFromBackList();
        
    }

    /// <summary>
    /// 判断是否可以补充后备队列
    /// </summary>
    /// <returns></returns>
    bool CanRefresh()
    {
        TalvoZa.Log.Info(">>>>CanRefresh "+refreshTime);
        if (refreshTime.Year==1)
        {
            return true;
        }
        // A refresh needs a different calendar date and a past refreshTime: last refresh yesterday
        // 23:00 and now 01:00 gives true; a stored time on a later date gives false.
        if (refreshTime.Date != System.DateTime.Now.Date)
        {


            if ((DateTime.Now - refreshTime).TotalSeconds > 0)
            {
                return true;
            }
        }
        TalvoZa.Log.Info(">>>> 不满足条件无法补充后备队列");
        return false;
    }
    /// <summary>
    /// 保存刷新的时间
    /// </summary>
    void SaveRefreshTime()
    {
        // Uses local time, matching the DateTime.Now checks in CanRefresh; ToBinary keeps the Kind
        // so FromBinary restores the same local value.
        this.refreshTime = System.DateTime.Now;
        TalvoZa.Log.Info(">>>> save time " + refreshTime);
        long time = refreshTime.ToBinary();
        CPlayerPrefs.SetLong("refreshDailyQuestTime", time);
        TalvoZa.Log.Info(">>>> save time " + DateTime.FromBinary( time) +" "+time);
    }


    /// <summary>
    /// 加载config文件
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    string LoadConfigByBundle(string fileName)
    {
        // Assets are looked up as config/<fileName> through the resource manager, and their text
        // is returned as is.
        string configPath = string.Format("{0}/{1}", "config", fileName);
        TextAsset asset = AppFacade.Instance.GetResourceManager().LoadLocalAsset<TextAsset>(configPath, fileName);
        return asset.text;
    }


    /// <summary>
    /// 加载数据
    /// </summary>
    void LoadDatasIfneeded(bool needSynChroState)
    {

        // Config lists are parsed once and reused, so state set on their entries by earlier
        // refreshes persists in memory.
        if (normalQuestItems == null)
        {
            normalQuestItems = JsonConvert.DeserializeObject<List<QuestItem>>(LoadConfigByBundle("DailyQuestEasy"));

        }
        if (hardQuestItems == null)
        {
            hardQuestItems = JsonConvert.DeserializeObject<List<QuestItem>>(LoadConfigByBundle("DailyQuestHard"));

        }
        // Without synchronisation only loading happens; the steps below carry persisted state onto
        // config entries matched by itemID.
        if (!needSynChroState)
        {
            return;
        }
        // State goes through CopyItemState from finished, then show, then back items; selection
        // picks only entries still in NoEvent, so this decides which count as used. Unmatched
        // itemIDs are skipped.
        foreach (var finishedQt in finishedNormalLists)
        {
            QuestItem qt = normalQuestItems.Find((obj) => { return obj.itemID == finishedQt.itemID; });
            if (qt != null)
            {
                qt.CopyItemState(finishedQt);
            }
        }
        foreach (var finishedQt in finishedSpecialLists)
        {
            QuestItem qt = hardQuestItems.Find((obj) => { return obj.itemID == finishedQt.itemID; });
            if (qt != null)
            {
                qt.CopyItemState(finishedQt);
            }

        }
        // Each item is searched only in the config matching its own DifficultDegree.
        foreach (var qt in showItems)
        {
            if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Normal)
            {
                QuestItem findItem = normalQuestItems.Find((obj) => { return obj.itemID == qt.itemID; });
                if (findItem != null)
                {
                    findItem.CopyItemState(qt);
                }
            }
            else if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Special)
            {
                QuestItem findItem = hardQuestItems.Find((obj) => { return obj.itemID == qt.itemID; });
                if (findItem != null)
                {
                    findItem.CopyItemState(qt);
                }
            }
        }
        foreach (var qt in backItems)
        {
            if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Normal)
            {
                QuestItem findItem = normalQuestItems.Find((obj) => { return obj.itemID == qt.itemID; });
                if (findItem != null)
                {
                    findItem.CopyItemState(qt);
                }
            }
            else if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Special)
            {
                QuestItem findItem = hardQuestItems.Find((obj) => { return obj.itemID == qt.itemID; });
                if (findItem != null)
                {
                    findItem.CopyItemState(qt);
                }
            }
        }
    }
    void SaveBackList()
    {
        // Serialized whole; a null result becomes an empty string before the property setter
        // writes it to CPlayerPrefs.
        string savelist = JsonConvert.SerializeObject(backItems);
        if (savelist == null)
        {
            savelist = string.Empty;
        }
        if (savelist != null)
        {
            DailyQuestBackList = savelist;
        }
    }
    void SaveShowList()
    {
        string savelist = JsonConvert.SerializeObject(showItems);
        if (savelist == null)
        {
            savelist = string.Empty;
        }
        if (savelist != null)
        {
            DailyQuestShowList = savelist;
        }
    }

    /// <summary>
    /// 补充正式队列
    /// </summary>
    void SupplementShowList(int commonCount, int specialCount)
    {
        TalvoZa.Log.Info(">>>> SupplementShowList " + commonCount + " " + specialCount);
        // Iterates a copy because matching entries are removed from backItems inside the loop.
        List<QuestItem> backItemsCopy = new List<QuestItem>(backItems);
        foreach (var qt in backItemsCopy)
        {
            if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Normal)
            {
                // Normal entries are promoted while the show list has fewer than two, and only if
                // NotClaim; each becomes Claimed and gets OnItemFinished.
                if (commonCount < 2 && qt.ItemState == EventQuestItem.EventQuestItemState.NotClaim)
                {
                    qt.itemState = EventQuestItem.EventQuestItemState.Claimed;
                    // Inserted at index commonCount: from an empty show list and back list [N1,
                    // N2, S1], N1 goes to 0, N2 to 1, S1 to 2.
                    showItems.Insert(commonCount, qt);
                    qt.SetAction(OnItemFinished);
                    backItems.Remove(qt);
                    commonCount++;
                }

            }
            else if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Special)
            {
                // At most one Special entry is promoted, under the same NotClaim rule.
                if (specialCount < 1 && qt.ItemState == EventQuestItem.EventQuestItemState.NotClaim)
                {
                    qt.itemState = EventQuestItem.EventQuestItemState.Claimed;
                    showItems.Insert(commonCount, qt);
                    qt.SetAction(OnItemFinished);
                    backItems.Remove(qt);
                    specialCount++;
                }

            }
        }

        //记录移除后的后备列表
        SaveBackList();
    }

    /// <summary>
    /// 检测当前展示队列类型数量
    /// </summary>
    void GetShowItemNumber(ref int commonCount, ref int specialCount)
    {
        // Both counters are reset first, so the values passed in are ignored; items of any other
        // degree are not counted.
        commonCount = 0;
        specialCount = 0;
        foreach (var qt in showItems)
        {
            if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Normal)
            {
                commonCount++;
            }
            else if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Special)
            {
                specialCount++;
            }
        }
    }

    /// <summary>
    /// Registered on each show item through SetAction; it removes the item and refills the show
    /// list.
    /// </summary>
    public void OnItemFinished(QuestItem qt)
    {
        UserClaimed(qt);
    }
    void UserClaimed(QuestItem qt)
    {
        TalvoZa.Log.Info(">>>> UserClaimed " + qt.itemID);

        // Removing first frees a slot, which SupplementShowListFromBackList then fills from the
        // back list and saves.
        showItems.Remove(qt);
        SupplementShowListFromBackList();
    }

    /// <summary>
    /// 更新备用队列
    /// </summary>
    void UpdateBackListWithSynchroState(bool synchroState)
    {

        // Unless CanRefresh allows it, nothing changes and the refresh time is not saved.
        if (CanRefresh())
        {
            TalvoZa.Log.Info(">>>> 可以刷新后备队列 " + backItems);
            if (backItems == null)
            {

                backItems = new List<QuestItem>();
            }
            // Existing back-list entries count toward the targets: a back list already holding one
            // Normal entry gets one more Normal and one Special.
            int commonCount = 0;
            int hardCount = 0;
            foreach (var item in backItems)
            {
                if (item.DifficultDegree == EventQuestItem.DifficultyDegree.Normal)
                {
                    commonCount++;
                }
                else if (item.DifficultDegree == EventQuestItem.DifficultyDegree.Special)
                {
                    hardCount++;
                }
            }

            LoadDatasIfneeded(synchroState);
            foreach (var qt in normalQuestItems)
            {
                // Entries are taken in config order; picked ones become NotClaim, so a later
                // refresh in the same process skips them.
                if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Normal
                    && qt.ItemState == EventQuestItem.EventQuestItemState.NoEvent
                    && commonCount < selectNormalCount)
                {
                    backItems.Insert(commonCount, qt);
                    qt.ItemState = EventQuestItem.EventQuestItemState.NotClaim;
                    commonCount++;
                }
                if (commonCount == selectNormalCount)
                {
                    break;
                }
            }

            foreach (var qt in hardQuestItems)
            {
                if (
                    qt.DifficultDegree == EventQuestItem.DifficultyDegree.Special
                    && qt.ItemState == EventQuestItem.EventQuestItemState.NoEvent
                    && hardCount < selctHardCount
                    )
                {
                    // The Special entry is also inserted at commonCount, after the Normal entries
                    // counted or added above.
                    backItems.Insert(commonCount, qt);
                    qt.ItemState = EventQuestItem.EventQuestItemState.NotClaim;
                    hardCount++;
                }
                if (hardCount == selctHardCount)
                {
                    break;
                }
            }


            SaveBackList();
            // Saved only after a refresh, so CanRefresh compares against the last day the back
            // list was topped up.
            SaveRefreshTime();
        }
    }

    /// <summary>
    /// 补充展示队列--从备用队列取
    /// </summary>
    void SupplementShowListFromBackList()
    {
        if (backItems.Count > 0)
        {
            int commonCount = 0;
            int hardCount = 0;
            GetShowItemNumber(ref commonCount, ref hardCount);
            TalvoZa.Log.Info(">>>> dailyQuest当前 common " + commonCount + " special " + hardCount);
            // Supplement only when a slot is free: fewer than two Normal items or no Special item
            // shown.
            if (commonCount < 2 || hardCount < 1)
            {
                SupplementShowList(commonCount, hardCount);
            }
        }
        SaveShowList();
    }
}
