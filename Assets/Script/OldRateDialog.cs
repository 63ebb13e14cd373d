/*
 * Rating prompt that opens the store page. When config sets a positive coin reward that has not
 * been given yet, it shows that reward and grants it once through the rate gift dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFramework;
using EventUtil;

public class OldRateDialog : Dialog
{
    public Text rateNumber;
    public GameObject rewardCoins;

    private bool GiveCoin = false;
    private int GiveCoinNumber = 0;

    private const int toggleNoselectState = -1;
    public const int goodCount = 4;

    private int CurrentToggleIndex = toggleNoselectState;

    private int starCount = 0;

    public Toggle[] toggles;

    protected override void Start()
    {
        canClose = false;
        base.Start();
        
        UserConfigData configData = AppFacade.Instance.GetDataManager().BusinessData.ConfigData;
        if(configData != null && configData.ConfigRateDialog != null)
        {
            GiveCoinNumber = configData.ConfigRateDialog.RewardCoin;
            GiveCoin = GiveCoinNumber > 0;
        }
        
        // The "rateGiveCoin" flag makes the reward one-time: once it is set, the coin badge stays
        // hidden.
        if (GiveCoin && !CPlayerPrefs.GetBool("rateGiveCoin", false))
        {
            rewardCoins.SetActive(true);
            rateNumber.text = string.Format("x{0}", GiveCoinNumber);
        }
        else
        {
            rewardCoins.SetActive(false);
        }
        
        ReportDataManager.RateDialogOut();
    }

    public void OnClickRate()
    {
        Application.OpenURL(Language.Get("Market_URL_ansroid"));

        // Same check as in Start. The gift dialog replaces this one, and the flag is then saved so
        // the reward is never offered again.
        if (GiveCoin && !CPlayerPrefs.GetBool("rateGiveCoin", false))
        {
            DialogController.instance.ShowDialog(DialogType.RateGiftDialog, DialogShow.REPLACE_CURRENT, new DialogData(GiveCoinNumber));////用户评价好评后弹窗提示糖果获得

            CPlayerPrefs.SetBool("rateGiveCoin", true);
        }

        // Records that the player rated, whether or not coins were given.
        AppFacade.Instance.GetDataManager().PlayerData.RateGame = true;
        ReportDataManager.PlayerClickRate();
        PlayButton();
        Close();
        
        ReportDataManager.Ratepopup_close();
    }
}
