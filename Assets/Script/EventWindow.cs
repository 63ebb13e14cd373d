/*
 * Side button that counts events and activities. Start assigns ShinkAnimator, reads the event
 * count and schedules the counter update. It also subscribes to ReflashTips and to the
 * SlideCaseButton focus callbacks, and OnDestroy removes these subscriptions. HasFinishedItem
 * feeds the base class's marker logic.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class EventWindow : EventQuestWindowParent
{
	public Text eventNumText;
	public GameObject CircleItemGameObject;// set by Editor
	public GameObject CircleItemContent;// set by Editor

	List<Image> circleList = new List<Image>();
	int currentEventNums;
	Dictionary<string,EventItem> currentItem;
        int currentImagePos = 0;
	SlideCaseButton slideCaseButton;
	void Start()
	{
		ShinkAnimator = GetComponent<Animator> ();
		currentItem = AppFacade.Instance.GetEventQuestManager ().GetCurrentItem ();
		MakeWindowCircle();
		StartCoroutine (CreatWindowTips(0.02f));
		ChanedImage();
		EventUtil.EventDispatcher.AddEventListener (GlobalEvents.ReflashTips, RefreshTips);
		slideCaseButton = GetComponent<SlideCaseButton> ();
		// Unity's bool conversion is false when no SlideCaseButton is attached, so the hooks are
		// skipped.
		if(slideCaseButton)
		{
			slideCaseButton.act_normal += Normal;
			slideCaseButton.act_onfouce += OnActive;
		}
	}

	void MakeWindowCircle()
	{
		// The count is read only here, so later refreshes reuse the value from Start.
		currentEventNums = AppFacade.Instance.GetEventQuestManager().GetEventNum ();
	}

	IEnumerator CreatWindowTips(float time)
	{
		yield return new WaitForSeconds(time);
		int j = 0;
		if (AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsUnlockLevel > Const.EventsOpenLevel) 
		{
			j = 1;
		}
		// The ints are added before the string append. For example, 3 events, 2 activities and an
		// unlock level past the threshold give "6".
		eventNumText.text = currentEventNums + AppFacade.Instance.GetDataManager ().CurrentActivityData.ActivitysNum + j + string.Empty;
		UpdateSymboState();
	}

	public void Click()
	{
		StartCoroutine (CreatWindowTips (1));

		ReportDataManager.PlayerClickWindow(0);
	}

	void RefreshTips()
	{
		StartCoroutine(CreatWindowTips(0.2f));
	}
	void OnDestroy()
	{
		EventUtil.EventDispatcher.RemoveEventListener (GlobalEvents.ReflashTips, RefreshTips);
		if(slideCaseButton)
		{
			slideCaseButton.act_normal -= Normal;
			slideCaseButton.act_onfouce -= OnActive;
		}
	}

	public void ChanedImage()
	{
	}

	void SetWindowCircleColor(int pos)
	{
		for (int i = 0; i < circleList.Count; i++) 
		{
			// Colors the circle at pos blue and all others white. A pos outside the list leaves
			// every circle white.
			if(i == pos)
				circleList [i].color = Color.blue;
			else
				circleList [i].color = Color.white;
		}
	}

	public override bool HasFinishedItem()
	{
		// Returns true when the manager reports at least one finished event.
		int i = AppFacade.Instance.GetEventQuestManager().HasFinished_Event();
		return i > 0;
	}
}
