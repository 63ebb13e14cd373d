/*
 * Holds one event quest's progress: a required sub-task total, a running finish count, a state and
 * a reward string. Progress arrives through addSubTaskCount, which goes through the
 * CurrentSubTaskFinishCount setter. That setter is the one place here that moves the state to
 * Finished and raises the one-time completion notice. Callers then set ItemState, for example
 * after a reward is claimed, read rewards with GetRewarDictionary, and can move saved progress
 * into a fresh instance with CopyItemState.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventQuestItem {

    //事件任务子任务的完成类型
    public enum EventQuestItemState
    {
        New =  0,//新的，未被玩家选择的
        NotClaim,//未领取,玩家选择过，但是未领取，还在进行中的
        Claimed, //已经领取
        Finished,//已经完成，未领取
        ClaimedReward,//已经领取过奖励
        NoEvent,//in the config, not taken into play yet

    }
    public enum ShowingState
    {
        NotShowed = 0,
        Showed,
        Never,
        New,
    }

    public enum DifficultyDegree
    {
        Common = 0,
        Special,
        Normal,

    }
    public string DES; //任务文字描述
    public Const.EventQuestType itemType;
    public EventQuestItemState itemState;

    public Dictionary<string, int> QuestFinishCount = new Dictionary<string, int>();

    public int totalSubTaskCount = 0;//需要完成多少子任务
    private int _currentSubTaskFinishCount = 0;
    public int CurrentSubTaskFinishCount
    {

        get
        {
            return _currentSubTaskFinishCount;
        }
        set
        {
            _currentSubTaskFinishCount = value;
            //如果完成任务数量改变，如果子任务完成数， 大于总数
            if (_currentSubTaskFinishCount >= totalSubTaskCount && itemState != EventQuestItemState.ClaimedReward && itemState != EventQuestItemState.Finished)
            {



                itemState = EventQuestItemState.Finished;
                // ShowNoticeed limits the notice to one showing per instance. When
                // FinishItemNotice is null, the flag stays false.
                if (!ShowNoticeed && FinishItemNotice != null)
                {
                    ShowNotice();
                    ShowNoticeed = true;
                }





            }
        }
    }

    public string reward;//奖励内存 1,10 | 其格式可以理解为  道具ID  , 道具数量， 可能还会有其他类型的奖励  | 这种符号做多种道具的间隔
    public string itemID;

    public ShowingState showState;

    public EventQuestItem(Const.EventQuestType type, int subtaskCount)
    {
        itemType = type;
        itemState = EventQuestItemState.New;
        totalSubTaskCount = subtaskCount;//比如 收集金币， 需要收集200金币才算完成， 那么就需要 200次事件触发 ，来 针对这个子任务 ，那么此时subTask总数就是200 
        // Sets the backing field directly so construction does not run the finish check in the
        // setter.
        _currentSubTaskFinishCount = 0;
    }
    public int ClickGoID;



    public string FinishItemNotice;
    public bool ShowNoticeed;//当前任务的完成弹窗显示了没有

    public string WindowsImageName;


    public virtual void ShowNotice()
    {
        Notice.instance.ShowMessage(FinishItemNotice, itemType.ToString(), string.Empty, ToastPositionEnum.low, 35);


    }
    /// <summary>
    /// 玩法中如 弹出来奖励，奖励状态改变为已领取。未领取状态就不用设置了,，统一由这里设置，
    /// </summary>
    public EventQuestItemState ItemState
    {
        get
        {
            return itemState;
        }
        set
        {
            itemState = value;
        }
    }


    /// <summary>
    /// 任务完成了，这个过程是要显示到界面的
    /// </summary>
    /// <returns></returns>
    public bool EventQuestItemFinished()
    {
        return itemState == EventQuestItemState.Finished;
    }

    /// <summary>
    /// 增加子任务的数量
    /// 1)根据子任务枚举向对应的子任务加数量（如：子任务结束一场游戏子任务会建立EventQuest_FinishGame这个
    /// 子任务并且给EventQuest_FinishGame赋值），那么就将EventQuest_FinishGame子任务的完成数量加num.
    /// </summary>
    public virtual void addSubTaskCount(int num=1)  //子任务进度增加
    {
        // This only logs when the quest is already finished. The count is still increased, and the
        // setter leaves a Finished state unchanged.
        if (EventQuestItemFinished())
        {
            TalvoZa.Log.Info("完成任务数大于总数");
        }
        CurrentSubTaskFinishCount += num; //增加当前活动的进度
    }
 



    /// <summary>
    /// Splits reward on '|' into groups and each group on ',' into an ID and an amount. For
    /// example, "1,10|2,5" gives {"1":10, "2":5}. Empty groups, such as one left by a trailing '|',
    /// are skipped. A repeated ID keeps its first amount, and an amount that fails to parse is
    /// stored as 0.
    /// </summary>
    public Dictionary<string, int> GetRewarDictionary()
    {
        Dictionary<string, int> rewardDic = new Dictionary<string, int>();

        int CurrReward = 0;
        string[] RewardGroup = reward.Split('|');
        for (int i = 0; i < RewardGroup.Length; i++)
        {
            if (string.IsNullOrEmpty(RewardGroup[i]))//空数据
            {
                continue;
            }
            string[] subGroup = RewardGroup[i].Split(',');
            if (!rewardDic.ContainsKey(subGroup[0]))
            {
                int.TryParse(subGroup[1], out CurrReward);
                rewardDic.Add(subGroup[0], CurrReward);
            }


        }
        return rewardDic;
    }

    //拷贝任务的状态到另外一个类
    public void CopyItemState(EventQuestItem fromEQt)
    {
        // State is copied before the count so the count setter sees the copied state. A copied
        // ClaimedReward is not turned back into Finished, but a copied count at or above this
        // item's total can finish it and raise the notice.
        ItemState = fromEQt.ItemState;
        CurrentSubTaskFinishCount = fromEQt.CurrentSubTaskFinishCount;
          showState = fromEQt.showState;
    } 


   


}
