/*
 * Purchase dialog that shows a loading overlay while a purchase runs and reacts to purchase
 * events. Failure hides the overlay; success either closes the dialog or plays a coin flight and
 * opens the shop success dialog with the bought value. Listeners are added in Start and removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class NoAdsOnSaleDialog : Dialog
{
    public int iapIndex = 0;

    public Text textPrice;

    public GameObject loading;
    public GameObject rubyFly;
    public Transform coinsStartTrans;

    protected override void Start()
    {
        base.Start();

        EventUtil.EventDispatcher.AddEventListener<BaseFramework.EventInfo>("OnPurchaseSuccessful", OnPurchaseSuccessful);
        EventUtil.EventDispatcher.AddEventListener<BaseFramework.EventInfo>(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
    }

    void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener<BaseFramework.EventInfo>("OnPurchaseSuccessful", OnPurchaseSuccessful);
        EventUtil.EventDispatcher.RemoveEventListener<BaseFramework.EventInfo>(GlobalEvents.PurchaseFailed, OnPurchaseFailed);
    }

    public void OnBuyProduct()
    {
        Sound.instance.PlayButton(Sound.Button.Default);

        // The overlay is hidden after 15 s at the latest, even if no purchase event arrives;
        // success or failure hides it sooner.
        loading.SetActive(true);

        StartCoroutine(ClearLoading());
    }

    IEnumerator ClearLoading()
    {
        yield return new WaitForSeconds(15f);
        DeleteLoading();
    }

    private void OnPurchaseSuccessful(BaseFramework.EventInfo info)
    {
        // Both values are read from the event's integer table. itemIndex -1 marks the remove-ads
        // purchase, which hides the overlay and closes the dialog.
        int _tmpValue = info.eventInteger["itemValue"];
        int item = info.eventInteger["itemIndex"];

        //condition remove ads
        if (item == -1)
        {
            DeleteLoading();
            Close();
        }

        StartCoroutine(ShopGetCoinAni(coinsStartTrans, 1, _tmpValue));
    }

    IEnumerator ShopGetCoinAni(Transform coinsStartTrans, int index, int itemValue)
    {
        Transform adsTrans = AdsOnSaleIconCtrl.instance.coinTransform;
        Vector3 middlePoint = CUtils.GetMiddlePoint(coinsStartTrans.position, adsTrans.position, -0.4f);
        Vector3[] paths = new Vector3[] { coinsStartTrans.position, middlePoint, adsTrans.position };

       
        // Five coins leave 0.1 s apart and grow to 0.7 scale. With SetSpeedBased they move along
        // the curve at 30 units per second instead of over a fixed duration.
        for (int i = 0; i < 5; i++)
        {
            GameObject gameObj = Instantiate(rubyFly);

            gameObj.transform.position = paths[0];
            gameObj.transform.localScale = 0.5f * Vector3.one;		
            Sound.instance.Play(Sound.Others.GetCoin);
			gameObj.transform.DOPath(paths, 30f).SetSpeedBased();
            gameObj.transform.DOScale(0.7f, 0.3f);


            yield return new WaitForSeconds(0.1f);
        }
        DeleteLoading();

        // The overlay is dropped after the last launch. A nonzero value then replaces this dialog
        // with the shop success dialog and reports the last paid product id.
        if (itemValue != 0)
        {
            DialogController.instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.REPLACE_CURRENT, new DialogData(itemValue));//购物完成
			
			ReportDataManager.IAPSuccessPopup(AppFacade.Instance.GetDataManager().BusinessData.theLastPayProductID);
        }
        yield break;
    }

    private void OnPurchaseFailed(BaseFramework.EventInfo info)
    {
        DeleteLoading();
    }

    private void DeleteLoading()
    {
        loading.SetActive(false);
    }
}
