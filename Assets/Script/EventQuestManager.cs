/*
 * Unity component that creates an event controller, a quest controller and a daily quest
 * controller in Start and forwards calls to them. Start first runs LoadTime, which compares a
 * saved timestamp with now to set CanCreatItem. It then subscribes to LoadServerJson so the
 * server's item queue reaches the event controller. AddItemNum sends each increment to all three
 * controllers, saves event items, broadcasts a tips refresh, and at the event-open level rebuilds
 * the current event items. The getters dereference the controllers directly, so they need Start to
 * have run; OnDestroy removes the subscription.
 */
using UnityEngine;
using static Const;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class EventQuestManager : MonoBehaviour
{
    /// <summary>
    /// Set by LoadTime. It stays true until Start runs, and afterwards it is false only when the
    /// saved time is not earlier than now.
    /// </summary>
    public bool CanCreatItem = true;
    private EventController EventController;
    private QuestController QuestController;
    private DailyQuestController DailyQuestController;
    private DateTime time;
    void Start()
    {
        LoadTime();

        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LoadServerJson, LoadJson);
        EventController = new EventController();
        EventController.Init();

        QuestController = new QuestController();
        QuestController.Init();

        DailyQuestController = new DailyQuestController();
        DailyQuestController.Init();
    }

    private void LoadTime()
    {
        // With no saved value, or one the current culture cannot read, this is a 1970 date, so the
        // run counts as elapsed. The string is written with the current culture's DateTime format.
        time = CUtils.ConvertTime(CPlayerPrefs.GetString("EventQuestPlayerLastTime", string.Empty), new System.DateTime(1970, 1, 1));
        DateTime current = DateTime.Now;
        // A saved time earlier than now, such as yesterday, passes and is overwritten with now. A
        // saved time at or after now leaves CanCreatItem false and keeps the stored value.
        if (current.Subtract(time).TotalSeconds > 0)
        {
            CanCreatItem = true;
            CPlayerPrefs.SetString("EventQuestPlayerLastTime", System.DateTime.Now.ToString());
        }
        else
        {
            CanCreatItem = false;
        }
    }

    void LoadJson()
    {
        // Passes the server's ItemQueue string through SaveEventQueue to
        // EventController.SaveConfig.
        SaveEventQueue(AppFacade.Instance.GetDataManager().SourceData.ItemQueue);
    }

    /// <summary>
    /// Sends the same increment to the daily, event and quest controllers in that order. The null
    /// checks skip any controller that Start has not yet created.
    /// </summary>
    public void AddItemNum(EventQuestType type, int num)
    {
        if (DailyQuestController != null)
            DailyQuestController.AddItemNum(type, num);
        if (EventController != null)
            EventController.AddItemNum(type, num);
        if (QuestController != null)
            QuestController.AddItemNum(type, num);

        // Once Start has built the controllers, event items are saved after every increment, before
        // the tips refresh is broadcast.
        if (EventController != null)
            SaveEventCurrentItems();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ReflashTips);

        // When the unlocked level equals Const.EventsOpenLevel, the current event items are
        // rebuilt after every increment, not only once.
        if (EventController != null && AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel == Const.EventsOpenLevel)
            RefreshItem();
    }


    /// <summary>
    /// Count of the event controller's current items. It throws if Start has not yet created the
    /// controller.
    /// </summary>
    public int GetEventNum()
    {
        return EventController.CurrentItems.Count;
    }

    public bool HasNew_Event()
    {
        return EventController.hasAnyItemNeverShow;
    }

    public int HasFinished_Event()
    {
        return EventController.FinishAndNotRewardCount();
    }

    public Dictionary<string,EventItem> GetCurrentItem()
    {
        return EventController.CurrentItems;
    }

    private void SaveEventQueue(string queue)
    {
        EventController.SaveConfig(queue);
    }

    public void SaveEventCurrentItems()
    {
        EventController.SaveLocalConfig();
    }

    public void RefreshItem()
    {
        EventController.CreatCurrentItems();
    }

    public List<QuestItem> GetCurrentDailyQuest()
    {
        return DailyQuestController.ShowItems;
    }

    public bool HasDailyNotShowed()
    {
        return DailyQuestController.HasItemNeverShow();
    }

    public bool HasDailyFinished()
    {
        return DailyQuestController.HasAnyItemFinished;
    }

    public bool HasQuestFinished()
    {
        return QuestController.HasAnyItemFinished;
    }

    public List<QuestItem> GetDailyQuest()
    {
        return QuestController.ShowItems;
    }

    /// <summary>
    /// Marks daily and regular quest items as shown. Event items are not touched.
    /// </summary>
    public void ItemShowed()
    {
        DailyQuestController.AllItemShowed();
        QuestController.AllItemShowed();
    }

    public void GoToMapScene()
    {
        DailyQuestController.GoToMapScene();
    }

    /// <summary>
    /// Removes the LoadServerJson listener that Start added.
    /// </summary>
    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LoadServerJson, LoadJson);
    }
}
