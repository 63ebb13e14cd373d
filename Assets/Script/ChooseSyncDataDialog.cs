/*
 * Lets the player compare Facebook and local save data side by side and pick one. Either choice
 * opens ChooseSyncDataTipDialog, carrying the tip text, the choice and the online data for
 * confirmation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseSyncDataDialog : Dialog
{
    public Text WebSyncDateTime;
    public Text WebLevel;
    public Text WebScore;

    public Text LocalSyncDateTime;
    public Text LocalLevel;
    public Text LocalScore;


    private SyncData onlineData;
    private SyncData localData;

    public override void Show()
    {
        // The dialog cannot be dismissed without a choice. Both SyncData extras must be set before
        // Show, since initViewData dereferences them.
        canClose = false;
        onlineData = (SyncData)dialogParams.getExtraObject("onlineData");
        localData = (SyncData)dialogParams.getExtraObject("localData");
        initViewData();
        base.Show();
    }

    private void initViewData()
    {
        WebSyncDateTime.text = XUtils.ConvertTimeStampToTime(this.onlineData.SyncDateTime).ToShortDateString();
        WebLevel.text = onlineData.AbsUnlockedLevel.ToString();
        WebScore.text = onlineData.UserScore.ToString();


        // The local date column shows today's date, not a timestamp stored in localData.
        LocalSyncDateTime.text = System.DateTime.Now.ToShortDateString();
        LocalLevel.text = localData.AbsUnlockedLevel.ToString();
        LocalScore.text = localData.UserScore.ToString();
    }


    public void OnChooseOnlineData()
    {
        useOnlineData(true, "your local progress \n with your Facebook progress ?");

    }

    public void OnChooseLocalData()
    {
        useOnlineData(false, "your Facebook \n progress with Local progress ?");
    }

    private void useOnlineData(bool useOnlineData, string text)
    {
        // Only onlineData is passed on, and the tip dialog reads no local SyncData.
        DialogController.instance.ShowDialog(DialogType.ChooseSyncDataTipDialog, new DialogParams().putExtraString("tip", text).putExtraBool("useOnlineData", useOnlineData).putExtraObject("onlineData", onlineData));
    }



}
