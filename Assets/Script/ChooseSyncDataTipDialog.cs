/*
 * Confirms the sync choice made in ChooseSyncDataDialog. The online branch replaces local progress
 * with the Facebook data and resets app data, while the local branch uploads local data. Both
 * branches close this dialog and the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseSyncDataTipDialog : Dialog
{

    public Text tipText;
    public Text btnText;

    private bool useOnlineData;
    private SyncData onlineData;

    public override void Show()
    {
        // Appends to whatever text the label already holds instead of replacing it.
        tipText.text += dialogParams.getExtraString("tip");
        useOnlineData = dialogParams.getExtraBool("useOnlineData");
        onlineData = (SyncData)dialogParams.getExtraObject("onlineData");

        this.btnText.text = useOnlineData ? "Use Facebook" : "Use Local";

        base.Show();
    }



    public void OnConfirm()
    {
        if (useOnlineData)
        {
            // The stored level progress is cleared before the online data is applied.
            CPlayerPrefs.DeleteKey("level_progress");
            AppFacade.Instance.GetDataSyncManager().ApplyOnlineSyncData(onlineData);
            AppFacade.Instance.GetDataSyncManager().UserChooseOver = true;

            ReportDataManager.UseFbSyncData();

            AppFacade.Instance.GetDataManager().ProcessData.DoFbLoginDialogShowQueueFinish = true;
            AppFacade.Instance.GetAppResetDataManager().ResetData();

            Close();
            DialogController.instance.CloseCurrentDialog();
        }
        else
        {
            AppFacade.Instance.GetDataSyncManager().UploadLocal();
            Close();
            DialogController.instance.CloseCurrentDialog();
            // The local branch reports the FbLoginDialogShowQueue task done only after both
            // dialogs are closed, while the online branch sets DoFbLoginDialogShowQueueFinish
            // instead.
            AppFacade.Instance.GetAsyncTaskManager().OnAsyncTaskDone("FbLoginDialogShowQueue", 0);
        }
    }
}
