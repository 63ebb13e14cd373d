/*
 * Times one event quest and reports when it ends. Init hooks OneSecondUpdate to the shared
 * one-second tick. Each tick recomputes the seconds left, writes them to the Text given by
 * SetTimeText, and at zero unhooks the tick and passes the item name to the end callback.
 * ClickGetReward grants the rewards, shows the reward dialog and calls the same callback.
 */
using System;

public class EventItem : EventQuestItem
{
	public string ButtonText;
	public int CD = 0;
	public string CreatTime;
	public bool EndWithFinish = false;
	public int lastCD = 0;
	Action<string> SelfEnd;
	string itemName;
	private UnityEngine.UI.Text TimeText;

	public EventItem(Const.EventQuestType type, int subtaskCount)
		:base(type, subtaskCount)
	{
	}

	public void ShowUI()
	{
		showState = ShowingState.Showed;
	}

	Action save;
	bool Inited = false;
	/// <summary>
	/// The Inited guard keeps repeated calls from adding OneSecondUpdate to the tick twice, which
	/// would run it twice per second.
	/// </summary>
	public void Init(string itemName,Action<string> itemEnd)
	{
		if(Inited)
		{
			return;
		}
		Inited = true;
		SelfEnd = itemEnd;
		this.itemName = itemName;
		RewardUtils.Instance.OneSecondAction += OneSecondUpdate;
	}

	public void SetTimeText(UnityEngine.UI.Text timeText)
	{
		TimeText = timeText;
	}

	void OneSecondUpdate()
	{
		// CD is in minutes. With CD 30 and CreatTime 100 seconds ago, the result is 1800 - 100 =
		// 1700 seconds, shown as 00:28:20.
		lastCD = CD*60 - (int)DateTime.Now.Subtract (System.DateTime.Parse (CreatTime)).TotalSeconds ;
		CheckEventEnd ();
		ShowText ();
	}

	void ShowText()
	{
		if (TimeText != null)
			TimeText.text = new TimeSpan (0, 0, lastCD).ToString ();
	}

	void CheckEventEnd()
	{
		if(lastCD <= 0)
		{
			Destroy ();
			lastCD = 0;
			ShowText ();
			// A Finished item is still waiting for its reward claim, so it is not reported as
			// ended here.
			if(SelfEnd !=null && itemState != EventQuestItem.EventQuestItemState.Finished)
				SelfEnd (itemName);
		}
	}
	public void Destroy()
	{
		RewardUtils.Instance.OneSecondAction -= OneSecondUpdate;
	}
		
	public override void addSubTaskCount(int num = 1)
	{
		// Once the quest counts as finished, the count stays unchanged and only a message is
		// logged.
		if (EventQuestItemFinished())
		{
			TalvoZa.Log.Info("完成任务数大于总数");
		}
		else
			CurrentSubTaskFinishCount += num;
	}

		public string ClickGetReward()
		{

			foreach (var pair in GetRewarDictionary ())
				CUtils.ActivitysRewardGifts (int.Parse (pair.Key), pair.Value);
			DialogData d = new DialogData (GetRewarDictionary (), "Reward Gift", 1);
			DialogController.instance.ShowDialog (DialogType.ActivityReward, DialogShow.STACK, d);

         
			if(SelfEnd != null)
				SelfEnd (itemName);

			return itemName;
		}
}
