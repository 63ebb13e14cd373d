/*
 * Fills a scroll view with rows. It adds a title row, then online rows: a subscription offer,
 * coin, level and combo activities, or a coming-soon row if none of those appear. It adds one
 * EventPanelItem per current quest once the unlock level passes Const.EventsOpenLevel, and a daily
 * row when the language is EN. Each quest row gets AddNew as its callback, so a reward claim
 * refetches the quests, destroys the queued rows and rebuilds without the online part. A purchase
 * listener removes the subscription offer after a subscription is bought.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using DG.Tweening;


public class EventPanel : BasePanel
{
	public GameObject EventItem; // Reference to you're prefab
	public GameObject Comingsoon;
	public GameObject EventTittleItem;
	public GameObject CoinActivityItem;
	public GameObject LevelActivityItem;
	public GameObject CombActivityItem;
	public GameObject DailyItem;
	public GameObject SubscriptionItem;
	[SerializeField]private Transform Content;// the transform to parent you're instanticated copy to (usually the scrollView's content transform)
	/// <summary>
	/// Quest items keyed by name. The list is replaced with the manager's current set before each
	/// rebuild.
	/// </summary>
	Dictionary<string,EventItem>  eventItemList = new Dictionary<string, EventItem>();
	/// <summary>
	/// Rows that a rebuild destroys. Online activity rows and the subscription offer are never
	/// queued, so they stay through rebuilds.
	/// </summary>
	Queue<GameObject>  ItemQueue = new Queue<GameObject>();

	private GameObject subscriptionItem;

	// Use this for initialization
	void Start () 
	{
		eventItemList = AppFacade.Instance.GetEventQuestManager().GetCurrentItem();
		StartCoroutine(MakePanel(true));
		EventUtil.EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful,OnPurchaseSuccessful);
	}


	IEnumerator MakePanel(bool onlineCreat = true)
	{
		yield return null;
		var item = Instantiate(EventTittleItem);
		item.transform.SetParent(Content, false);
		ItemQueue.Enqueue(item);
		// Yielding the nested coroutine finishes all online rows before any quest rows are added.
		if(onlineCreat)
		yield return  MakeOnLineItem();

		if (AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsUnlockLevel > Const.EventsOpenLevel) {
			if (eventItemList.Count == 0) {

			} else {
				foreach (string itemName in eventItemList.Keys) {
					//Creat a new item using you're prefab as a guideline
					var newItem = Instantiate (EventItem);
					// Set it as a child of the content transform
					newItem.transform.SetParent (Content, false);
					EventPanelItem instance = newItem.GetComponent<EventPanelItem> ();
					TalvoZa.Log.Error ("MakePanel" + itemName);
					instance.SetInfo (eventItemList [itemName],AddNew);
					ItemQueue.Enqueue(newItem);
				}
			}
		}


		// Runs on every build, including rebuilds and builds that made no quest rows.
		AppFacade.Instance.GetEventQuestManager().SaveEventCurrentItems();

		if (Language.settings.defaultLangCode == "EN")
		{
			item = Instantiate(DailyItem);
			item.transform.SetParent(Content, false);
			ItemQueue.Enqueue(item);
		}

	}

	private void AddNew(string itemName)
	{
		StartCoroutine(AddNewItem());
	}

	IEnumerator AddNewItem()
	{
		// Waiting 0.2 s places the rebuild after the claimed row's own Destroy, which Unity
		// carries out at the end of the frame.
		yield return new WaitForSeconds(0.2f);
		eventItemList = AppFacade.Instance.GetEventQuestManager().GetCurrentItem();


		// At most 20 queued objects are destroyed per rebuild. The loop stops early once the queue
		// is empty.
		for (int i = 0; i < 20; i++)
		{
			if (ItemQueue.Count > 0)
				Destroy(ItemQueue.Dequeue());
			else 
				break;
		}

		// false skips MakeOnLineItem, because the online rows were kept.
		yield return MakePanel(false);
	}

	IEnumerator MakeOnLineItem()
	{
		// show turns true when any online row is created. If it stays false, the coming-soon row
		// is added instead.
		bool show = false;

		show = InstantiateSubscriptionItem();

		yield return null;
		if(AppFacade.Instance.GetDataManager().CurrentActivityData.ShowCoinItem)
		{
			var  item6 = Instantiate(CoinActivityItem);
			item6.transform.SetParent(Content, false);
			item6.GetComponent<OnLineActivityItem>().SetInfo(ActivityEnum.Coin);
			show = true;
		}
		if(AppFacade.Instance.GetDataManager().CurrentActivityData.ShowLevelItem)
		{
			var  item2 = Instantiate(LevelActivityItem);
			item2.transform.SetParent(Content, false);
			item2.GetComponent<OnLineActivityItem>().SetInfo(ActivityEnum.Level);
			show = true;
		}
		if(AppFacade.Instance.GetDataManager().CurrentActivityData.ShowCombItem)
		{
			var  item4 = Instantiate(CombActivityItem);
			item4.transform.SetParent(Content, false);
			item4.GetComponent<OnLineActivityItem>().SetInfo(ActivityEnum.Combo);
			show = true;
		}
		if(!show)
		{
			var  item3 = Instantiate(Comingsoon);
			item3.transform.SetParent(Content, false);
			// Unlike the other online rows, this one is queued, so a rebuild removes it.
			ItemQueue.Enqueue(item3);

		}
	}

	bool InstantiateSubscriptionItem()
	{
		IapStore iapStore = AppFacade.Instance.GetDataManager ().BusinessData.ConfigData.IapStore;
		bool subs = AppFacade.Instance.GetDataManager().PlayerData.IsSubscription;
		// Without a store config, or for a player who is already subscribed, no offer is shown.
		if(iapStore == null || subs)
		{
			return false;
		}

		bool instantiated = false;
		string storeId = AppFacade.Instance.GetDataManager ().ShopData.StoreId;

		// Players flagged IsRemoveAd get the store's attach list. All others get the no-attach
		// list.
		List<IapItem> iapList = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd? iapStore.GetAttacthItemsById (storeId) : iapStore.GetNoAttatchItemsById (storeId);
		for (int i = 0; i < iapList.Count; i++) 
		{
			// iapType holds a numeric string that is cast to IapType. int.Parse throws on a
			// non-numeric value.
			IapType itemType = (IapType)int.Parse (iapList[i].iapType);
			if (itemType != IapType.e_Subscription)
				continue;
			if  (!XUtils.IsValidDate(iapList [i].startTime) || !XUtils.IsValidDate(iapList [i].endTime))
				continue;

			DateTime startTime = Convert.ToDateTime (iapList [i].startTime);
			DateTime endTime = Convert.ToDateTime (iapList [i].endTime);

			// Both bounds are exclusive and compared with the current UTC time. Every matching
			// entry creates a row, and subscriptionItem keeps the last one.
			if (DateTime.UtcNow > startTime && DateTime.UtcNow < endTime)
			{
				subscriptionItem = Instantiate (SubscriptionItem);
				subscriptionItem.transform.SetParent (Content, false);
				ShopBaseItem shopBaseItem = subscriptionItem.GetComponent<ShopBaseItem>();
				shopBaseItem.iapItem =  iapList[i];
				instantiated = true;
			}
		}

		return instantiated;
	}

	void OnDestroy()
	{
		// Fires ReflashTips so listeners such as EventWindow refresh their counters once the panel
		// is gone.
		EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ReflashTips);
		EventUtil.EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful,OnPurchaseSuccessful);
	}

	void OnPurchaseSuccessful(IapItem item)
	{
		IapType itemType = (IapType)int.Parse (item.iapType);
		if (itemType == IapType.e_Subscription)
			Destroy (subscriptionItem);
	}

}
