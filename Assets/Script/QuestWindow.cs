/*
 * Shows the number of current daily quests in eventNumText and reports whether any quest is
 * finished. Start fetches the quest list once, caches its count, and schedules the text update
 * after 0.02 seconds. ReflashTips events reschedule the update after 0.5 seconds and clicks after
 * 1 second. OnDestroy removes the listener that Start added. The count is cached only in Start, so
 * later refreshes redisplay that same number.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using EventUtil;
using TalvoZa;

public class QuestWindow : EventQuestWindowParent{
	List<QuestItem> questItem;
	public Text eventNumText;
	public GameObject CircleItemGameObject;
	public GameObject CircleItemContent;
	int currentEventNums;
	List<Image> circleList;

	int currentImagePos;

	[SerializeField]
	List<Sprite> tipsImages;

	SlideCaseButton slideCaseButton;
	void Start(){
		ShinkAnimator = GetComponent<Animator> ();
		questItem = AppFacade.Instance.GetEventQuestManager ().GetCurrentDailyQuest ();
		MakeWindowCircle ();
		StartCoroutine (CreatWindowTips(0.02f));
		ChanedImage ();
		EventDispatcher.AddEventListener (GlobalEvents.ReflashTips,RefreshTips);

		slideCaseButton = GetComponent<SlideCaseButton> ();
		// The slide handlers are wired only when a SlideCaseButton sits on the same object.
		if (slideCaseButton) {
			slideCaseButton.act_normal += Normal;
			slideCaseButton.act_onfouce += OnActive;
		}
	}

	void MakeWindowCircle(){
		currentEventNums = questItem.Count;
	}
	void OnDestroy(){
		EventDispatcher.RemoveEventListener (GlobalEvents.ReflashTips,RefreshTips);
	}
	void RefreshTips()
	{
		StartCoroutine (CreatWindowTips (0.5f));
	}
	IEnumerator CreatWindowTips(float time){

		yield return new WaitForSeconds (time);
		eventNumText.text = currentEventNums+string.Empty;
		UpdateSymboState ();
	}

	public void Click(){
		StartCoroutine (CreatWindowTips (1.0f));
		ReportDataManager.PlayerClickWindow (1);
	}

	public void ChanedImage(){
	}
	/// <summary>
	/// Colours the circle at pos blue and every other circle white; a pos outside the list leaves
	/// all of them white.
	/// </summary>
	void SetWindowCircleColor(int pos){
		for(int i=0;i<circleList.Count;i++){
			if(i==pos){
				circleList[i].color = Color.blue;
			}else{
				circleList[i].color = Color.white;
			}
		}
	}
	public override bool HasFinishedItem ()
	{
		bool dailyQuestFlag = AppFacade.Instance.GetEventQuestManager ().HasDailyFinished ();
		bool questFlag = AppFacade.Instance.GetEventQuestManager ().HasQuestFinished ();
		Log.Info (">>>>dailyQuestFlag "+dailyQuestFlag+" questFlag "+questFlag);
		// Equivalent to dailyQuestFlag || questFlag, but both managers are queried first so the
		// log shows each value.
		return dailyQuestFlag ? true : questFlag;
	}

}
