/*
 * Shows one promoted purchase passed in through dialogData, and on close may push the player
 * toward a reward video when their coin balance is low. Each close below the configured LackCoins
 * threshold increments PlayerData.LackCoinsClose; once that count reaches CloseTimes, the video
 * dialog opens if a video is ready, otherwise a load is started. For example, with CloseTimes 3,
 * the first two low-balance closes do nothing and the third triggers.
 */
using TalvoZa;
using System;

public class PromoteDialog : ShopBaseDialog
{
    public IapType iapType;
    public ShopBaseItem promotionItem;
    public UnityEngine.GameObject loadingObj;

    protected override void Init()
    {
        var removeAd = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd;
        promotionItem.iapItem = dialogData.iapitem;
        int noAds = Convert.ToInt32(promotionItem.iapItem.isNoAds);
        // Same rule as the piggy bank: ad removal is shown if the player already removed ads or
        // the item's isNoAds converts to 0.
        promotionItem.isRemoveAds = (removeAd || !Convert.ToBoolean(noAds));
        promotionItem.dialog = this;
    }

    #region ShopBaseDialog Implementation

    public override void StartLoading()
    {
        if (loadingObj != null)
        {
            loadingObj.SetActive(true);
        }
    }

    public override void StopLoading()
    {
        if (loadingObj != null)
        {
            loadingObj.SetActive(false);
        }
    }

    #endregion

    public override void Close() {
        base.Close();
        if (AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance < AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.LackCoinRewardVideoConfig.LackCoins) {
            Log.Error("closeTimes " + AppFacade.Instance.GetDataManager().PlayerData.LackCoinsClose);
            Log.Error("closeTimestarget" + AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.LackCoinRewardVideoConfig.CloseTimes);
            // 获取数值+1
            int ad = ++AppFacade.Instance.GetDataManager().PlayerData.LackCoinsClose;
            if (ad >= AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.LackCoinRewardVideoConfig.CloseTimes) {
                if (AppFacade.Instance.GetAdManager().LackCoinVideoIsAvailable()) {
                    DialogController.instance.ShowDialog(DialogType.PromoteVideoDialog);
                } else {
                    AppFacade.Instance.GetAdManager().LoadRewardVideo();
                }
            }
        }
    }
}
