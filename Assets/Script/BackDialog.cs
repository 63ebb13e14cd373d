/*
 * Grants a fixed 100 coins. Start writes the offer text, and Claim hides the button, triggers the
 * ruby animation on AdsOnSaleIconCtrl and starts ClaimCoroutine. The coroutine flies five rubyFly
 * copies along a curved path to the coin icon, then credits 100 coins and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class BackDialog : Dialog
{

	public GameObject coinsFly;
	public Transform coinsStartTrans;

	public Text description;
	public GameObject claimButton;

	public GameObject rubyFly;
	int giftCoins;
	protected override void Start()
	{
		base.Start();

		description.text = "Congratulations! You got " + 100 + " free coins.";

    }

	public void Claim()
	{
		PlayButton();

		claimButton.SetActive(false);
        AdsOnSaleIconCtrl.instance.TriggerRubyAni();
        StartCoroutine(ClaimCoroutine());
	}

	IEnumerator ClaimCoroutine()
	{
		Transform targetTrans = AdsOnSaleIconCtrl.instance.coinTransform;
		//leftUp
		Vector3 middlePoint = CUtils.GetMiddlePoint(coinsStartTrans.position, targetTrans.position, -0.4f);
		Vector3[] path = new Vector3[] { coinsStartTrans.position, middlePoint, targetTrans.position };

		for (int i = 0; i < 5; ++i)
		{
			GameObject gameObj = Instantiate(rubyFly);
			
			gameObj.transform.position = path[0];
            gameObj.transform.localScale = 1.5f * Vector3.one;
			Sound.instance.Play(Sound.Others.GetCoin);
			// Each copy destroys itself when its one-second path tween completes.
			gameObj.transform.DOPath(path, 1, PathType.Linear, PathMode.Full3D, 10, null).SetEase(AdsOnSaleIconCtrl.instance.CoinAnimCurve).OnComplete(() => { Destroy(gameObj); });
			gameObj.transform.DOScale(0.7f, 0.3f);
			// The delays grow with each copy: 0.06, 0.07, 0.08, 0.09 and 0.10 seconds, so the
			// credit happens about 0.4 seconds after the first launch.
			yield return new WaitForSeconds(0.06f + 0.01f * i);
		}

		AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(100);
		Close();
	}
}
