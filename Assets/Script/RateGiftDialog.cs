/*
 * Rating reward dialog that cannot be dismissed until the gift is claimed. Claim hides the button,
 * sets haveClaim and starts ClaimCoroutine, which flies five ruby sprites toward the coin icon and
 * then credits the coins and closes. Because Close ignores calls until haveClaim is set, the
 * coroutine's final Close is what actually dismisses the dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RateGiftDialog : Dialog
{
    public GameObject coinsFly;
    public Transform coinsStartTrans;

    public Text description;
    public GameObject claimButton;

    public GameObject rubyFly;

    int giftCoins;
    bool haveClaim = false;

    protected override void Start()
    {
        base.Start();
    }

    public override void RefreshData()
    {
        base.RefreshData();
        giftCoins = 25;
        // The shown amount and the later credit both come from dialogData.coin.
        giftCoins = dialogData.coin;
        description.text = string.Format("<size=40>X</size>{0}", giftCoins);
    }

    public override void Close()
    {
        // Any close before Claim is swallowed, including close buttons routed through Close.
        if (haveClaim)
        {
            base.Close();
        }
    }

    public void Claim()
    {
        claimButton.SetActive(false);
        haveClaim = true;
        AdsOnSaleIconCtrl.instance.TriggerRubyAni();

        StartCoroutine(ClaimCoroutine());
    }

    IEnumerator ClaimCoroutine()
    {
        Transform coinsEndTrans = AdsOnSaleIconCtrl.instance.coinTransform;
        // The path runs from the start point through a midpoint offset by -0.4 to the coin icon.
        Vector3 middlePoint = CUtils.GetMiddlePoint(coinsStartTrans.position, coinsEndTrans.position, -0.4f);
        Vector3[] points = new Vector3[] { coinsStartTrans.position, middlePoint, coinsEndTrans.position };
        for (int i = 0; i < 5; i++)
        {
            GameObject obj = GameObject.Instantiate(rubyFly);
            obj.transform.position = points[0];
            obj.transform.localScale = 0.5f * Vector3.one;
            Sound.instance.Play(Sound.Others.GetCoin, 1);
            obj.transform.DOPath(points, 1, PathType.Linear, PathMode.Full3D, 10).SetEase(AdsOnSaleIconCtrl.instance.CoinAnimCurve).OnComplete(() => { Destroy(obj); });
            obj.transform.DOScale(0.2f, 0.3f);
            // Delays grow from 0.06 s to 0.10 s, so all five sprites launch within 0.40 s. The
            // coins are credited before the last sprite arrives, because each flight lasts 1 s.
            yield return new WaitForSeconds(0.06f + 0.01f * i);
        }

        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(giftCoins);
        Close();
    }
}
