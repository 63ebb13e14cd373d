/*
 * Runs the piggy bank's free-claim card, which shows either a claim button or a countdown clock.
 * Initialize picks the state from FreeClaimTimes and whether the bank's balance has reached its
 * configured limit. After the first claim it asks for the server time, and OnGetTimeSuccess
 * compares that time with the stored ClaimTime against a cooldown taken from
 * iapItem.piggybankfreecd. Claim moves the bank balance into the currency balance, then fetches
 * the server time again so OnClaimTime can store a new ClaimTime and restart the cooldown. Coin
 * objects spawned by the animation are stacked in coinList and destroyed in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections.Generic;

public class ShopPiggyBankClaimItem : ShopBaseItem
{
	public Text textClock;
	public GameObject claimObject;
	public Image imageSlider;
	public Button claimButton;

	/// <summary>
	/// Remaining cooldown, lowered by one second on each timer tick in OnClockText.
	/// </summary>
	private TimeSpan span;
	private DateTime serverTime;
	private long seconds;

	protected override void Start()
	{
        // The button stays disabled until Initialize, or the later server-time response, decides
        // the state.
        claimButton.interactable = false ;
        Initialize();
	}


	protected override void Initialize()
	{
		int freeClaimTimes = AppFacade.Instance.GetDataManager().PiggyBankData.FreeClaimTimes;

		// With no free claims used yet there is no cooldown, so only the coin limit decides
		// whether the button is enabled.
		if (freeClaimTimes == 0 && !CoinIsFull())
		{
			claimObject.SetActive(true);
			claimButton.interactable = false;
			textClock.gameObject.SetActive(false);
		}
		else if (freeClaimTimes == 0 && CoinIsFull())
		{
			claimObject.SetActive(true);
			claimButton.interactable = true;
			textClock.gameObject.SetActive(false);
		}
		else
		{
			// Both the claim area and the clock stay hidden until the server time arrives; on
			// error or timeout OnError only logs, so the card stays empty.
			textClock.gameObject.SetActive(false);
			claimObject.SetActive(false);
			AppFacade.Instance.GetDownloadManager().GetStringWithTimeOut("http://game.api.example/api/wordMania/checkCurTime", OnGetTimeSuccess, OnError, 3f);
		}
	}

    void OnError(string error)
	{
		TalvoZa.Log.Error(error);
    }

    private void OnGetTimeSuccess(string text, Dictionary<string, string> responseHeaders)
    {

        DateTime oldLocalTime = AppFacade.Instance.GetDataManager().PiggyBankData.ClaimTime;
        ServerTimeData serveDataTime = JsonConvert.DeserializeObject<ServerTimeData>(text);
        if (serveDataTime == null || serveDataTime.data == null || serveDataTime.data.time == null)
        {
            TalvoZa.Log.Error("server time error");
            return;
        }

        int freeClaimTimes = AppFacade.Instance.GetDataManager().PiggyBankData.FreeClaimTimes;

        // Counts past the end of the table reuse the last cooldown: with 3 entries and
        // FreeClaimTimes 5, index 2 is used.
        if (freeClaimTimes >= iapItem.piggybankfreecd.Length)
        {
            freeClaimTimes = iapItem.piggybankfreecd.Length - 1;
        }

		long serverTimestamp = 0;
		// The parse result is not checked, so a time that fails to parse passes 0 to GetDateTime.
		long.TryParse(serveDataTime.data.time, out serverTimestamp);
        serverTime = XUtils.GetDateTime(serverTimestamp);

        long fresSeconds = Convert.ToInt64(iapItem.piggybankfreecd[freeClaimTimes]);

        TimeSpan staySpan = serverTime.Subtract(oldLocalTime);
        TimeSpan nextClaim = TimeSpan.FromSeconds(fresSeconds); 

        // Example: with a cooldown of 3600 s, 4000 s elapsed shows the claim area, while 1000 s
        // elapsed starts a 2600 s countdown.
        if (staySpan > nextClaim)
        {
            claimObject.SetActive(true);
            textClock.gameObject.SetActive(false);
            if (CoinIsFull())
                claimButton.interactable = true;
            else
                claimButton.interactable = false;
        }
        else
        {
            seconds = 0;
            span = nextClaim - staySpan;
            // Ticks once a second with this item as the owner, each tick calling OnClockText.
            TimersManager.SetLoopableTimer(this, 1f, () =>
            {
                OnClockText();
            });
            claimObject.SetActive(false);
            textClock.gameObject.SetActive(true);
        }
    }

	protected override void OnDestroy()
	{
		// The count is taken before popping, so every object pushed by PlayCoinAnimation is
		// removed, and only those still alive are destroyed.
		int coinCount = coinList.Count;
		for (int i = 0; i < coinCount; i++)
		{
			GameObject go = coinList.Pop();
			if (go && (go != null))
			{
				GameObject.Destroy(go);
			}
		}
	}

	public void Claim()
	{
		// Disabled first so the same balance cannot be claimed twice while the animation and
		// request run.
		claimButton.interactable = false;

		int coins = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
		AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(coins);

		AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance = 0;
		// Example: a bank balance of 500 credits 500 coins, sets the bank to 0 and records 500 as
		// CreditBalance.
		AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = coins;
		// Incremented before the time request, so OnGetTimeSuccess reads the next cooldown entry,
		// and the report below sends the new count.
		AppFacade.Instance.GetDataManager().PiggyBankData.FreeClaimTimes++;
		imageSlider.DOFillAmount(0f, 0.2f);
		EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankClaim);
		
		AppFacade.Instance.GetDownloadManager().GetStringWithTimeOut("http://game.api.example/api/wordMania/checkCurTime", OnClaimTime, OnError, 3f);

		StartCoroutine(PlayCoinAnimation(coinStart.transform, coins));

		string playerTag = AppFacade.Instance.GetDataManager().BusinessData.PlayerTag;
		int FreeClaimTimes = AppFacade.Instance.GetDataManager().PiggyBankData.FreeClaimTimes;
		ReportDataManager.PiggyBankClaimOnClick(playerTag, FreeClaimTimes.ToString());
	}

	private void OnClaimTime(string text, Dictionary<string, string> responseHeaders)
	{
        ServerTimeData serveDataTime = JsonConvert.DeserializeObject<ServerTimeData>(text);
        if (serveDataTime == null || serveDataTime.data == null || serveDataTime.data.time == null)
        {
            TalvoZa.Log.Error("server time error");
            return;
        }

		long serverTimestamp = 0;
		long.TryParse(serveDataTime.data.time, out serverTimestamp);
		DateTime claimSeverTime = XUtils.GetDateTime(serverTimestamp);

		AppFacade.Instance.GetDataManager().PiggyBankData.ClaimTime = claimSeverTime;
		// Because ClaimTime now equals the server time, the elapsed span is near zero and the full
		// cooldown countdown starts.
		OnGetTimeSuccess(text,responseHeaders);
	}

	IEnumerator PlayCoinAnimation(Transform coinsStartTrans, int coins)
	{
		Transform rubyBalance = AdsOnSaleIconCtrl.instance.ShopCoinTransform;
		// The distance divided by 5 is used as the flight time: a distance of 10 units gives a 2 s
		// flight.
		float delayTime = Vector2.Distance(coinsStartTrans.position, rubyBalance.position) / 5f;
		for (int i = 0; i < 5; i++)
		{
			GameObject coinObj = GameObject.Instantiate(rubyFly);

			coinObj.GetComponent<RubyFly>().DelayDestroy(delayTime);

			coinList.Push(coinObj);

			int index = i;
			coinObj.transform.localScale = 0.35f * Vector3.one;
			coinObj.transform.position = coinsStartTrans.position;
			coinObj.transform.DOScale(0.2f * Vector3.one, delayTime);
			coinObj.transform.DOMove(rubyBalance.position, delayTime).OnComplete(() =>
			{
				// Only the first coin's arrival spawns the particle effect, at the parent of the
				// shop coin icon.
				if (index == 0)
				{
					var obj = GameObject.Instantiate(MonoUtils.instance.rubypar_shop, rubyBalance.parent.position, Quaternion.identity);
					coinList.Push(obj);
				}
			});
			Sound.instance.Play(Sound.Others.GetCoin);
			// Coins are staggered by 0.06, 0.07, 0.08, 0.09 and then 0.10 s.
			yield return new WaitForSeconds(0.06f + 0.01f * i);
		}

		yield return new WaitForSeconds(0.3f + delayTime);
	}

	protected void ShowSuccessDialog(int coins)
	{
		DialogController.instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.OVER_CURRENT, new DialogData(coins));
	}

	void OnApplicationFocus(bool focus)
    {

    }

	private void OnClockText()
	{
		seconds++;
		span = span.Subtract(new TimeSpan(0, 0, 1));

		// At zero the card switches to the claim state, but the button is enabled only when the
		// bank is full.
		if (span.TotalSeconds <= 0)
		{
			claimObject.SetActive(true);
			textClock.gameObject.SetActive(false);
			claimButton.interactable = CoinIsFull();
		}

		// TotalHours keeps spans over a day from wrapping, so 26 h 5 min 9 s shows as 26:05:09.
		string hourText = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
		textClock.SetText(hourText);
	}

	private bool CoinIsFull()
	{
		int curCoin  = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
        // Convert.ToInt32 throws if the configured limit is not numeric; a balance equal to the
        // limit counts as full.
        int limitCoins = Convert.ToInt32(iapItem.piggybanklimitcoins);
		return curCoin >= limitCoins;
	}
}
