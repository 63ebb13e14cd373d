using System;

/// <summary>
/// A daily quest or achievement from the quest config. A combo quest names the combo it counts.
/// </summary>
public class QuestItem : EventQuestItem
{
    public ComboTypeName ComboName;

    public DifficultyDegree DifficultDegree;

    /// <summary>
    /// Called when the reward is claimed; set again after loading, as it is not saved.
    /// </summary>
    private Action<QuestItem> onClaimed;

    /// <summary>
    /// A quest from the config is not in play yet (NoEvent) and has never been shown.
    /// </summary>
    public QuestItem()
        : base(Const.EventQuestType.COIN, 0)
    {
        itemState = EventQuestItemState.NoEvent;
        showState = ShowingState.Never;
    }

    public void SetAction(Action<QuestItem> claimed)
    {
        onClaimed = claimed;
    }

    /// <summary>
    /// Pays the rewards (item id, count), shows them in the reward dialog and marks the quest claimed.
    /// </summary>
    public void ClickGetReward()
    {
        foreach (var pair in GetRewarDictionary())
        {
            CUtils.ActivitysRewardGifts(int.Parse(pair.Key), pair.Value);
        }
        DialogData data = new DialogData(GetRewarDictionary(), "Reward Gift", 1, null);
        DialogController.instance.ShowDialog(DialogType.ActivityReward, DialogShow.STACK, data);
        ItemState = EventQuestItemState.ClaimedReward;
        if (onClaimed != null)
        {
            onClaimed(this);
        }
    }
}
