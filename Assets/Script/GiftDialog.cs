/*
 * Gift dialog that shows a localized message with the coin amount from its dialog data and credits
 * those coins after a five-coin fly animation. It refuses to close until the gift has been
 * claimed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GiftDialog : Dialog
{
    public GameObject coinsFly;
    public Transform coinsStartTrans;
    public Text description;
    public GameObject claimButton;

    private int giftCoins;

    public GameObject rubyFly;

    protected override void Start()
    {
        base.Start();
    }

    private bool haveClaim;
    public override void RefreshData()
    {
        base.RefreshData();
        giftCoins = 25;
        
        // The amount comes from the DialogData passed in and is inserted into the
        // "Gift_Dialog_Des" format string.
        giftCoins = dialogData.coin;
        description.text = string.Format(Language.Get("Gift_Dialog_Des"), giftCoins);
        
        int iapItemCount = CPlayerPrefs.GetInt("IapItemCount", 0);
    }
    
    /// <summary>
    /// Close is ignored until Claim sets haveClaim, so the player cannot dismiss the gift
    /// unclaimed.
    /// </summary>
    public override void Close()
    {
        if (haveClaim == true)
        {
            base.Close();
        }
    }

    public void Claim()
    {
        // Hiding the button stops a second tap from starting another payout.
        claimButton.SetActive(false);
        haveClaim = true;
        AdsOnSaleIconCtrl.instance.TriggerRubyAni();
        StartCoroutine(ClaimCoroutine());
	}

    IEnumerator ClaimCoroutine()
    {
        Transform adsTrans = AdsOnSaleIconCtrl.instance.coinTransform;
        Vector3 middlePoint = CUtils.GetMiddlePoint(coinsStartTrans.position, adsTrans.position, -0.4f);
        Vector3[] paths = new Vector3[] { coinsStartTrans.position, middlePoint, adsTrans.position };

        // Five coins start 0.06 s to 0.10 s apart, and each destroys itself when its eased path
        // ends. The coins are credited after the last launch, and then Close succeeds because
        // haveClaim is set.
        for (int i = 0; i < 5; i++)
        {
            GameObject gameObj = Instantiate(rubyFly);

            gameObj.transform.position = paths[0];
            gameObj.transform.localScale = 0.5f * Vector3.one;
            Sound.instance.Play(Sound.Others.GetCoin);
            gameObj.transform.DOPath(paths, 1f)
                .SetEase(AdsOnSaleIconCtrl.instance.CoinAnimCurve)
                .OnComplete(delegate()
                {
                    Destroy(gameObj);
                });
            gameObj.transform.DOScale(0.2f, 0.3f);
            yield return new WaitForSeconds(0.06f + 0.01f * i);
        }
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(giftCoins);

        Close();
    }
}
