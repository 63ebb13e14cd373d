	/*
	 * Builds the inbox at start from two data-manager lists: friend gifts, grouped into one card
	 * per sender, and rank reward gifts, each shown as its own item under the same content
	 * transform. A claim first removes gifts from the local list, then asks the Firebase manager
	 * to update gifts. The update callback only sets flags, and Update turns those flags into
	 * dialogs, balance and refresh events, and toasts. The invite prompt is shown or hidden by
	 * whether gifts remain. Several paths close the panel through the map sidebar given to
	 * SetNecessaryElement, so it must be set before they run.
	 */
	using System.Collections;
	using System.Collections.Generic;
	using Facebook.Unity;
	using UnityEngine;
	using Newtonsoft.Json;
	using System.Linq;
	using EventUtil;
	using DG.Tweening;
	using TalvoZa;
	
	public class InboxPanel : BasePanel
	{
	    public Transform ContenTransform;
	
	    public GameObject InfocardGameObject;
	    public GameObject RankGiftItem;
	    public GameObject InviteGameObject;
	    public GameObject ClaimAllGameObject;
	    public GameObject loading;
	
	    private MapSidebar mapSidebar;
	
	    /// <summary>
	    /// Sum of the friend gift and rank gift counts, taken once in Start; both list builders
	    /// show the invite prompt only when it is zero, and claims do not change it.
	    /// </summary>
	    private int countList = 0;
	
	    // Use this for initialization
	    public override void Start()
	    {
	        base.Start();
	        ReViewIphoneX();
	        ReportDataManager.InBoxClick();
	        // Removed again in OnDestroy, so claim events stop reaching a destroyed panel.
	        EventDispatcher.AddEventListener("PlayerClaimItem", PlayerClickClaim);
	        countList += AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Count;
	        countList += AppFacade.Instance.GetDataManager().FireBaseData.giftList.Count;
	        StartCoroutine(MakeList(AppFacade.Instance.GetDataManager().FireBaseData.Gifts));
	        StartCoroutine(MakeRewardList(AppFacade.Instance.GetDataManager().FireBaseData.giftList));
	        // The flag lives on the Firebase manager, not the panel, so reopening the inbox does
	        // not send the email again while it stays true.
	        if (AppFacade.Instance.GetFireBaseManager() && !AppFacade.Instance.GetFireBaseManager().sendInviteGift)
	        {
	            AppFacade.Instance.GetFireBaseManager().SendInviteRewardEmail();
	            AppFacade.Instance.GetFireBaseManager().sendInviteGift = true;
	        }
	    }
	
	    public Transform[] IphonexTransforms;
	
	    private void ReViewIphoneX()
	    {
	        // The zero-duration tween applies the 30-unit downward offset at once, and the
	        // blendable move adds it to any other local move on the same transform.
	        if (CUtils.IsIphoneX())
	        {
	            for (int i = 0; i < IphonexTransforms.Length; i++)
	            {
	                IphonexTransforms[i].DOBlendableLocalMoveBy(new Vector3(0, -30, 0), 0.0f);
	            }
	        }
	    }
	
	    //get gift from server
	    private void SetGiftData(string result)
	    {
	        // Replaces the friend gift list with the parsed server result and rebuilds both lists;
	        // cards already present are not cleared and countList is not updated.
	        List<Gift> gift = new List<Gift>();
	        gift = JsonConvert.DeserializeObject<List<Gift>>(result);
	        AppFacade.Instance.GetDataManager().FireBaseData.Gifts = gift;
	        TalvoZa.Log.Info("Gift Data load success");
	        StartCoroutine(MakeList(AppFacade.Instance.GetDataManager().FireBaseData.Gifts));
	        StartCoroutine(MakeRewardList(AppFacade.Instance.GetDataManager().FireBaseData.giftList));
	    }
	
	    public override void SetNecessaryElement(MapSidebar MapSidebar)
	    {
	        mapSidebar = MapSidebar;
	    }
	
	    IEnumerator MakeList(List<Gift> list)
	    {
	        // Keeps a gift only if it is the first type "1" gift from its sender, e.g. [A type 1,
	        // A type 1, B type 2] keeps only index 0, because index 1 finds index 0 and B finds
	        // -1.
	        var uniqlist = list.Where((x, i) => list.FindIndex(z => z.fromfbid == x.fromfbid && z.type == "1") == i).ToList();
	        // Cards are built only after the Facebook friend gift flag is set, and then after a
	        // short delay.
	        yield return new WaitUntil(() => FaceBookManager.FacebookFriendGiftLoad);
	        yield return new WaitForSeconds(0.2f);
	        loading.SetActive(false);
	        if (countList == 0)
	        {
	            InviteGameObject.SetActive(true);
	        }
	        else
	        {
	            InviteGameObject.SetActive(false);
	        }
	        for (int i = 0; i < uniqlist.Count; i++)
	        {
	            GameObject infocard = Instantiate(InfocardGameObject);
	            // The card is set up before it is parented, and IntiInfoCard's one-frame wait
	            // spaces cards one frame apart.
	            yield return IntiInfoCard(infocard, uniqlist[i]);
	            infocard.transform.SetParent(ContenTransform, false);
	        }
	    }
	
	    IEnumerator MakeRewardList(List<Gift> list)
	    {
	        yield return null;
	        loading.SetActive(false);
	        if (countList == 0)
	        {
	            InviteGameObject.SetActive(true);
	        }
	        else
	        {
	            InviteGameObject.SetActive(false);
	        }
	        for (int i = 0; i < list.Count; i++)
	        {
	            GameObject infocard = Instantiate(RankGiftItem);
	            // Yielding the new object only waits one frame before the item is filled in.
	            yield return infocard;
	            infocard.GetComponent<InboxRankPanelItem>().SetGiftInfo(list[i], HideInMap);
	            infocard.transform.SetParent(ContenTransform, false);
	        }
	    }
	
	    private void OnDestroy()
	    {
	        EventDispatcher.RemoveEventListener("PlayerClaimItem", PlayerClickClaim);
	    }
	
	    private void PlayerClickClaim()
	    {
	        // Only friend gifts decide the prompt here; rank gifts still in the list are not
	        // counted.
	        if(AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Count == 0)
	        {
	            if (InviteGameObject)
	            {
	                InviteGameObject.SetActive(true);
	            }
	        }
	        else
	        {
	            if (InviteGameObject)
	            {
	                InviteGameObject.SetActive(false);
	            }
	        }
	    }
	
	    IEnumerator IntiInfoCard(GameObject infocard, Gift gift)
	    {
	        yield return null;
	        // The card's count is every gift from the same sender in the current list, so three
	        // gifts from one fbid give one card showing 3.
	        List<Gift> totallist = AppFacade.Instance.GetDataManager().FireBaseData.Gifts.FindAll(x => x.fromfbid == gift.fromfbid);
	        if (totallist != null)
	            infocard.GetComponent<InBoxItem>().SetInfo(gift, ClickClaim, totallist.Count, HideInMap);
	    }
	
	    private bool cliamone = false;
	    private bool claimAll = false;
	    private bool getFailed = false;
	    private int allGiftnum = 0;
	
	    public void ClickClaim(string fbid)
	    {
	        // Every gift from that sender is removed locally before the server update is
	        // requested; the callback result only chooses which flag Update handles.
	        List<Gift> removelist = AppFacade.Instance.GetDataManager().FireBaseData.Gifts.FindAll(x => x.fromfbid == fbid);
	        for (int i = 0; i < removelist.Count; i++)
	        {
	            AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Remove(removelist[i]);
	        }
	        AppFacade.Instance.GetFireBaseManager().UpdateGifts((req)=> {
	            if (req)
	            {
	                cliamone = true;
	            }
	            else
	            {
	                getFailed = true;
	            }
	        });
	        EventDispatcher.TriggerEvent(GlobalEvents.FaceBookNeedRefreshGift);
	    }
	
	    private void Update()
	    {
	        // Each flag is reset as soon as it is seen, so each callback produces one dialog or
	        // toast.
	        if (cliamone)
	        {
	            cliamone = false;
	            StartCoroutine(GetCoinDialog());
	            EventDispatcher.TriggerEvent(GlobalEvents.RubyBalanceSet, true, true);
	            EventDispatcher.TriggerEvent(GlobalEvents.FaceBookNeedRefreshGift);
	        }
	
	        if (claimAll)
	        {
	            claimAll = false;
	            if (mapSidebar)
	            {
	                mapSidebar.HidePanel();
	            }
	
	            // The coin total is the configured per-gift value parsed as an int, times the
	            // count saved in ClickAll, e.g. 3 gifts at "10" show 30.
	            DialogController.instance.ShowDialog(DialogType.Gift, DialogShow.STACK, new DialogData(int.Parse(AppFacade.Instance.GetDataManager().SourceData.FileInit.FaceBookSendCoin)*allGiftnum), null);
	            allGiftnum = 0;
	            AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Clear();
	            // Only friend gift cards are destroyed; rank reward items stay in the list.
	            foreach (var item in ContenTransform.GetComponentsInChildren<InBoxItem>())
	            {
	                Destroy(item.gameObject);
	            }
	
	            EventDispatcher.TriggerEvent(GlobalEvents.RubyBalanceSet, true, true);
	            EventDispatcher.TriggerEvent(GlobalEvents.FaceBookNeedRefreshGift);
	            if (InviteGameObject)
	            {
	                InviteGameObject.SetActive(true);
	            }
	            ClaimAllGameObject.SetActive(false);
	        }
	
	        if (getFailed)
	        {
	            Toast.instance.ShowMessage(Language.Get("CHECK_CONNECTION"), 1.5f, ToastPositionEnum.low, 35);
	            getFailed = false;
	        }
	    }
	
	    IEnumerator GetCoinDialog()
	    {
	        yield return null;
	        mapSidebar.HidePanel();
	        DialogController.instance.ShowDialog(DialogType.Gift, DialogShow.STACK, new DialogData(int.Parse(AppFacade.Instance.GetDataManager().SourceData.FileInit.FaceBookSendCoin)), null);
	        ReportDataManager.PlayerGetGiftCoin();
	    }
	
	    public void ClickAll()
	    {
	        if(AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Count == 0)
	        {
	            ClaimAllGameObject.SetActive(false);
	            return;
	        }
	        // The count is saved before Clear, because Update multiplies the reward by it after
	        // the list is empty.
	        allGiftnum = AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Count;
	        AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Clear();
	        AppFacade.Instance.GetFireBaseManager().UpdateGifts((req)=> {
	            if (req)
	            {
	                claimAll = true;
	            }
	            else
	            {
	                getFailed = true;
	            }
	        });
	    }
	
	    public void InviteFriend()
	    {
	        // Both the Facebook SDK login and the Firebase manager's login flag must be true;
	        // otherwise only a connection toast appears.
	        if (FB.IsLoggedIn && AppFacade.Instance.GetFireBaseManager().isLogIn)
	        {
	            HideInMap();
	        }
	        else
	        {
	            Toast.instance.ShowMessage(Language.Get("CHECK_CONNECTION"), 1.5f, ToastPositionEnum.low, 35);
	        }
	    }
	
	    private void HideInMap()
	    {
	        mapSidebar.HidePanel();
	    }
	}
