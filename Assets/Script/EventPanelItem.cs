/*
 * Shows one event quest row. SetInfo fills in the description, button text, progress, reward
 * icons, countdown text, new badge, claimed marker, button choice and icon from an EventItem. The
 * Go button navigates to the quest's ClickGoID. The reward button claims through
 * EventItem.ClickGetReward, destroys the row and calls the panel's rebuild callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class EventPanelItem : MonoBehaviour
{
	public Text des;
	public Text ButtonDes;
	public  Image progressbar;
	public  Text TimeText;
	private EventItem eventitem;
	private bool canUpdate;

	public   Transform Content;
	public Text ProgressText;
	[SerializeField]private GameObject New;
	[SerializeField]private GameObject Finished;
	[SerializeField]private GameObject GetRewardButton;
	[SerializeField]private GameObject GoButton;
	private Action<string> addNew;
    [SerializeField]private Image iconImage;
    private bool clicked;
	void Start()
	{
	}

	public void SetInfo(EventItem eventitem,Action<string> itemName)
	{
		this.eventitem = eventitem;
		addNew = itemName;
		des.text = eventitem.DES;
		ButtonDes.text = eventitem.ButtonText;
		ProgressText.text =  string.Format("{0}/{1}",eventitem.CurrentSubTaskFinishCount,eventitem.totalSubTaskCount);
		// For example, 3 of 5 subtasks gives the text 3/5 and a fill of 0.6.
		progressbar.fillAmount = (float)eventitem.CurrentSubTaskFinishCount / (float)eventitem.totalSubTaskCount;
		canUpdate = true;
		SetReward ();
		eventitem.SetTimeText (TimeText);
		// This is checked before ShowUI marks the item Showed, so the badge appears only the first
		// time the item is displayed.
		if(eventitem.showState == EventQuestItem.ShowingState.New)
			New.SetActive(true);
		eventitem.ShowUI ();
		if (eventitem.itemState == EventQuestItem.EventQuestItemState.ClaimedReward)
			Finished.SetActive (true);
		ButtonCheck ();
        SetItemIcon();
	}

    private void SetItemIcon()
    {
        string iconName = CUtils.GetEventQuestImageName(eventitem.itemType.ToString(), string.Empty);
        UnityEngine.Texture2D t = AppFacade.Instance.GetResourceManager().LoadLocalAsset<UnityEngine.Texture2D>("Activitys/" + iconName, iconName);
        if (t != null)
        {
            // The sprite covers the whole texture with a centered pivot. A missing texture leaves
            // the current sprite in place.
            iconImage.sprite = UnityEngine.Sprite.Create(t, new UnityEngine.Rect(0, 0, t.width, t.height), new UnityEngine.Vector2(0.5f, 0.5f));
        }
    }

	void ButtonCheck()
	{
		// Only Finished shows the reward button. Every other state, including ClaimedReward, shows
		// Go.
		if (eventitem.itemState == EventQuestItem.EventQuestItemState.Finished) 
		{
			GetRewardButton.SetActive (true);
			GoButton.SetActive (false);	
		} 
		else 
		{
			
			GetRewardButton.SetActive (false);
			GoButton.SetActive (true);	
		}
	}

	public void SetReward()
	{
		Dictionary<string,int> RewarDictionary = eventitem.GetRewarDictionary ();
		GameObject g;
		foreach (string i in RewarDictionary.Keys) 
		{
			// Keys are numeric reward ids, and each reward object is parented under Content.
			g = RewardUtils.Instance.GetRewardObj (int.Parse(i), RewarDictionary [i]);
			g.transform.SetParent (Content, false);
		}
	}

	public void ClickGo()
	{
		Sound.instance.PlayButton(Sound.Button.Default);
		// The sound plays on every press, but navigation runs only once per row.
		if(clicked)
			return;
		
		clicked = true;
		CUtils.Go (eventitem.ClickGoID);
	}

	public void GetReward()
	{
		Sound.instance.PlayButton(Sound.Button.Default);
		string itemName = eventitem.ClickGetReward ();
		// The Text is detached before the row is destroyed, so the item's tick stops writing into
		// this row's Text.
		eventitem.SetTimeText (null);
		Destroy (this.gameObject);
		AddNew (itemName);

		EventUtil.EventDispatcher.TriggerEvent (GlobalEvents.ReflashTips);
	}
		
	private void AddNew(string itemName)
	{
		if (addNew != null)
			addNew (itemName);
	}
}
