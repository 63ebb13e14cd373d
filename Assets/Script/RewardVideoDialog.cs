/*
 * Sets the reward video prompt text from the dialog type. PromoteVideoDialog shows the low-coin
 * video reward. RewardVideoDialog shows either a hint offer for memory videos or the shop video
 * coin reward, and in both of those cases reports the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardVideoDialog : Dialog
{
    public GameObject claimButton;
    public Text DescriptionText;

    void Start()
    {
        base.Start();
        if (dialogType == DialogType.PromoteVideoDialog) {
            DescriptionText.text = "Get " + AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.LackCoinRewardVideoConfig.RewardCoin.ToString() + " coins free for watching a video!";
        } else if (dialogType == DialogType.RewardVideoDialog) {
            if (AdVedioCallBack.videoType == AdVedioCallBack.Video.Memory) {
                DescriptionText.text = "Watch a video to get a Specific hint !";
                ReportDataManager.RewardVideoPopup();
            } else {
                string coins = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.ShopRewardVideoConfig.RewardCoin.ToString();
                // A configured reward of exactly "25" is displayed as "100"; any other value is
                // shown as configured.
                if (coins.Equals("25"))
                {
                     coins ="100" ;
                }
                DescriptionText.text = "Get " + coins + " coins free for watching a video!";
                ReportDataManager.RewardVideoPopup();
            }
        }
    }
}
