	/*
	 * Shows one rank reward entry whose reward is a colon-separated pair and creates its reward
	 * icon when SetGiftInfo runs. Claim grants the reward, removes the gift from the saved gift
	 * list, and one frame later closes the panel, shows the reward dialog and destroys this item.
	 */
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using DG.Tweening;
	using System;
	
	public class InboxRankPanelItem : MonoBehaviour {
	
	    private string giftinfo;
	    [SerializeField]
	    private Transform giftContent;
	    private Action hidePanel;
	    private Gift gift;
	    private GameObject Gifts;
	
	    void Start() {
	
	    }
	
	    public void SetGiftInfo(Gift gift,Action hidePanel)
	    {
	        // SetGiftInfo must run before Claim, because both read giftinfo.
	        this.giftinfo = gift.RankRewardGifts;
	        this.hidePanel = hidePanel;
	        this.gift = gift;
	        CreatGift();
	    }
	
	    private void CreatGift()
	    {
	        if (giftinfo.Length > 0)
	        {
	            // Both fields are parsed as ints and passed in order, e.g. "3:50" calls
	            // GetRewardObj(3, 50).
	            string[] utils = giftinfo.Split(':');
	            Gifts = RewardUtils.Instance.GetRewardObj(int.Parse(utils[0]), int.Parse(utils[1]));
	            Gifts.transform.SetParent(giftContent, false);
	            Gifts.transform.DOLocalMove(Vector3.zero, 0);
	        }
	    }
	
	    public void Claim()
	    {
	        if (giftinfo.Length > 0)
	        {
	            string[] utils = giftinfo.Split(':');
	            CUtils.ActivitysRewardGifts(int.Parse(utils[0]), int.Parse(utils[1]));
	            GetEd();
	            StartCoroutine(GetCoinDialogRank());
	            ReportDataManager.RankGetGift(int.Parse(utils[0]));
	        }
	    }
	
	    private void GetEd()
	    {
	        // The list is saved whether or not the gift was found in it.
	        if (AppFacade.Instance.GetDataManager().FireBaseData.giftList.Contains(gift))
	        {
	            AppFacade.Instance.GetDataManager().FireBaseData.giftList.Remove(gift);
	        }
	        AppFacade.Instance.GetDataManager().FireBaseData.SaveGiftList();
	    }
	
	    IEnumerator GetCoinDialogRank()
	    {
	        yield return null;
	        if (this.hidePanel != null)
	        {
	            hidePanel();
	        }
	
	        string[] utils = giftinfo.Split(':');
	        Dictionary<string, int> rubyreward = new Dictionary<string, int>();
	        // The dialog gets the first field as a string key with the parsed amount, so "3:50"
	        // becomes { "3": 50 }.
	        rubyreward.Add(utils[0], int.Parse(utils[1]));
	        DialogData ThoughtsPopupData = new DialogData(rubyreward, "Rank Gift");
	        DialogController.instance.ShowDialog(DialogType.ActivityReward, DialogShow.STACK, ThoughtsPopupData, null);
	        ReportDataManager.PlayerGetGiftCoin();
	        // The item removes itself after the dialog is shown, so its Claim cannot run again.
	        Destroy(gameObject);
	    }
}
