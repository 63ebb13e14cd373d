/*
 * Holds in-memory session flags and values, such as config-received flags, icon visibility and
 * activity state. Nothing here is saved to prefs, so every value starts fresh with each new
 * instance.
 */
using System.Collections.Generic;

public class ProcessData
{
    public bool IntoMapShowDailyPanel;
    public bool PlayerHasTag;
    public int ActivityGifts;
    public bool ABBundleInitFinished;
    public int dailyGetStar = -1;
    public bool PlayerClickShopItem;
    public ActivityData ActivityData;
    public bool Show13UserGuid;
    public bool ComboIconShow;
    public bool LevelIconShow;
    public bool CoinIconShow;
    public bool DoFbLoginDialogShowQueueFinish;
    public bool FirstLoadLoginScene;
    public int LevelTemp;
    public List<object> ActivitysObjects = new List<object>();
    public string AutoShowActivitysDialogIDs = string.Empty;
    public string ABLoadProgress = "OK";
    public string rankUploadInfo = string.Empty;
    public bool TimeServerReachAble;
    
    //应用是否获取了关键配置
    public bool GetMainConfig;
    public bool GetBusinessConfig;
    public bool GetActivityConfig;

    public ProcessData()
    { }

    /// <summary>
    /// Resets only dailyGetStar to its -1 starting value. Every other field keeps whatever it
    /// already had.
    /// </summary>
    public void Initilize()
    {
        dailyGetStar = -1;
    }

}
