using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Timed events: the server's event queue (a JSON list of EventItem) is taken in turn, up to
/// three at a time, from level EventsOpenLevel on. Each runs CD minutes from its creation.
/// Queue, turn and current items are kept in CPlayerPrefs.
/// </summary>
public class EventController : CommonController
{
    const int maxCurrentCount = 3;

    List<EventItem> queue;
    Dictionary<string, EventItem> currentItems;

    public Dictionary<string, EventItem> CurrentItems
    {
        get
        {
            return currentItems;
        }
    }

    public bool hasAnyItemNeverShow
    {
        get
        {
            foreach (var item in currentItems.Values)
            {
                if (item.showState == EventQuestItem.ShowingState.New)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public override void Init()
    {
        base.Init();
        queue = JsonConvert.DeserializeObject<List<EventItem>>(CPlayerPrefs.GetString("EventQuestQueue", string.Empty)) ?? new List<EventItem>();
        currentItems = JsonConvert.DeserializeObject<Dictionary<string, EventItem>>(CPlayerPrefs.GetString("EventQuestCurrentItems", string.Empty)) ?? new Dictionary<string, EventItem>();
        foreach (var pair in currentItems)
        {
            pair.Value.Init(pair.Key, OnItemEnd);
        }
    }

    /// <summary>
    /// Takes the server's queue and starts events from it.
    /// </summary>
    public void SaveConfig(string queueJson)
    {
        if (string.IsNullOrEmpty(queueJson))
        {
            return;
        }
        queue = JsonConvert.DeserializeObject<List<EventItem>>(queueJson) ?? new List<EventItem>();
        CPlayerPrefs.SetString("EventQuestQueue", queueJson);
        CreatCurrentItems();
    }

    /// <summary>
    /// Fills the free places from the queue, going on from where the last fill stopped.
    /// </summary>
    public void CreatCurrentItems()
    {
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel < Const.EventsOpenLevel)
        {
            return;
        }
        int turn = CPlayerPrefs.GetInt("EventQuestQueueTurn", 0);
        for (int tried = 0; tried < queue.Count && currentItems.Count < maxCurrentCount; tried++)
        {
            EventItem config = queue[turn % queue.Count];
            turn++;
            if (currentItems.ContainsKey(config.itemID))
            {
                continue;
            }
            EventItem item = JsonConvert.DeserializeObject<EventItem>(JsonConvert.SerializeObject(config));
            item.CreatTime = DateTime.Now.ToString();
            item.showState = EventQuestItem.ShowingState.New;
            currentItems.Add(item.itemID, item);
            item.Init(item.itemID, OnItemEnd);
        }
        CPlayerPrefs.SetInt("EventQuestQueueTurn", turn);
        SaveLocalConfig();
    }

    /// <summary>
    /// An event was claimed or ran out.
    /// </summary>
    void OnItemEnd(string itemName)
    {
        EventItem item;
        if (currentItems.TryGetValue(itemName, out item))
        {
            item.Destroy();
            currentItems.Remove(itemName);
            SaveLocalConfig();
        }
    }

    public void SaveLocalConfig()
    {
        CPlayerPrefs.SetString("EventQuestCurrentItems", JsonConvert.SerializeObject(currentItems));
    }

    /// <summary>
    /// Finished events whose reward is not claimed yet.
    /// </summary>
    public int FinishAndNotRewardCount()
    {
        int count = 0;
        foreach (var item in currentItems.Values)
        {
            if (item.itemState == EventQuestItem.EventQuestItemState.Finished)
            {
                count++;
            }
        }
        return count;
    }

    void AddProgress(Const.EventQuestType type, int num)
    {
        foreach (var item in currentItems.Values)
        {
            if (item.itemType == type)
            {
                item.addSubTaskCount(num);
            }
        }
    }

    protected override void PassedLevel()
    {
        AddProgress(Const.EventQuestType.LEVEL, 1);
    }

    protected override void FinishAcombo(ComboTypeName typeName)
    {
        AddProgress(Const.EventQuestType.COMBO, 1);
    }

    protected override void GetBonus()
    {
        AddProgress(Const.EventQuestType.BOUNS, 1);
    }

    protected override void GetCoin(int coinCount)
    {
        AddProgress(Const.EventQuestType.COIN, coinCount);
    }

    protected override void InviteFriend(int count)
    {
        AddProgress(Const.EventQuestType.INVITEDFRIENDS, count);
    }

    protected override void GetScore(int scoreCount)
    {
        AddProgress(Const.EventQuestType.SCORE, scoreCount);
    }
}
