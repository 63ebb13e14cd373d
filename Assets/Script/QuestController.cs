using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Achievements: every quest of the config bundle's Quest list is in play from the start until
/// its reward is claimed. Progress is saved to CPlayerPrefs as JSON.
/// </summary>
public class QuestController : CommonController
{
    List<QuestItem> showItems;

    public List<QuestItem> ShowItems
    {
        get
        {
            return showItems;
        }
    }

    public bool HasAnyItemFinished
    {
        get
        {
            return showItems.Exists(x => x.ItemState == EventQuestItem.EventQuestItemState.Finished);
        }
    }

    public override void Init()
    {
        base.Init();
        showItems = JsonConvert.DeserializeObject<List<QuestItem>>(CPlayerPrefs.GetString("questShowList", string.Empty));
        if (showItems == null)
        {
            TextAsset asset = AppFacade.Instance.GetResourceManager().LoadLocalAsset<TextAsset>("config/Quest", "Quest");
            showItems = JsonConvert.DeserializeObject<List<QuestItem>>(asset.text);
            foreach (var item in showItems)
            {
                item.ItemState = EventQuestItem.EventQuestItemState.Claimed;
            }
            SaveShowList();
        }
        foreach (var item in showItems)
        {
            item.SetAction(OnItemClaimed);
        }
    }

    /// <summary>
    /// A claimed achievement leaves the list.
    /// </summary>
    void OnItemClaimed(QuestItem item)
    {
        showItems.Remove(item);
        SaveShowList();
    }

    void SaveShowList()
    {
        CPlayerPrefs.SetString("questShowList", JsonConvert.SerializeObject(showItems));
    }

    /// <summary>
    /// Marks every never-shown quest as shown.
    /// </summary>
    public void AllItemShowed()
    {
        bool changed = false;
        foreach (var item in showItems)
        {
            if (item.showState == EventQuestItem.ShowingState.Never)
            {
                item.showState = EventQuestItem.ShowingState.Showed;
                changed = true;
            }
        }
        if (changed)
        {
            SaveShowList();
        }
    }

    /// <summary>
    /// Counts num towards every quest of this type still in progress; combo quests only count
    /// their own combo.
    /// </summary>
    void AddProgress(Const.EventQuestType type, int num, ComboTypeName? combo = null)
    {
        bool changed = false;
        foreach (var item in showItems)
        {
            if (item.itemType == type && item.ItemState == EventQuestItem.EventQuestItemState.Claimed
                && (combo == null || item.ComboName == combo.Value))
            {
                item.addSubTaskCount(num);
                changed = true;
            }
        }
        if (changed)
        {
            SaveShowList();
        }
    }

    protected override void PassedLevel()
    {
        AddProgress(Const.EventQuestType.LEVEL, 1);
    }

    protected override void FinishAcombo(ComboTypeName typeName)
    {
        AddProgress(Const.EventQuestType.COMBO, 1, typeName);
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
        AddProgress(Const.EventQuestType.INVITEDFRIENDS, 1);
    }

    protected override void GetScore(int scoreCount)
    {
        AddProgress(Const.EventQuestType.SCORE, scoreCount);
    }
}
