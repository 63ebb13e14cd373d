/*
 * Drives the map's coin, combo and level activity buttons. It fetches server time, saves it into
 * the shared activity data, then decides which buttons to show, which reward panels or description
 * dialogs to open, and runs a once-per-second countdown to each activity's end time. Countdown
 * strings go to delegates registered through AddAction, to text fields held in the shared activity
 * data, and to this component's own text fields. Description dialogs and the subscription offer
 * are considered only when no reward panel was opened. Queued description dialogs open one at a
 * time, the next one when the previous closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class MapSlideButton : MonoBehaviour {
    public GameObject comobButton;
    public GameObject coinButton;
    public GameObject levelButton;
    public MapSidebar mapSidebar;

    /// <summary>
    /// Receives the formatted coin countdown on every ShowTime tick; AddAction adds or removes
    /// callbacks here, and the combo and level delegates work the same way.
    /// </summary>
    private Action<string> coinTimeAction;
    public Text coinTimeShowText;

    private Action<string> levelTimeAction;
    public Text levelTimeShowText;

    private Action<string> combTimeAction;

    /// <summary>
    /// Filled by CheckActivitysNeedRewardGifts with activities that have a finished but unrewarded
    /// gear, each added once; DoGiftRewardAnim reads it and then clears it.
    /// </summary>
    public List<ActivityItemData> NeedRewardItemDatas = new List<ActivityItemData>();
    public Text combTimeShowText;

    /// <summary>
    /// Latest formatted countdowns, replayed at once to callbacks added through AddAction; they
    /// stay empty until the first ShowTime tick.
    /// </summary>
    string LevelTime = string.Empty;
    string coinTime = string.Empty;
    string CombTime = string.Empty;

    /// <summary>
    /// Handle of the running countdown, kept so a fresh server time can stop it and start a new one
    /// instead of running two loops.
    /// </summary>
    private Coroutine TimeCoroutine;
    /// <summary>
    /// Set true by FlushActivityButton once any activity counts as shown, and never set back to
    /// false here; it gates the network-failure toast and the server-time request on regaining
    /// focus.
    /// </summary>
    private bool HasActivitysInMap = false;
    public GameObject WaitingPanel;
    /// <summary>
    /// Separate request helpers for the focus, start and claim-dialog paths, so OnDestroy can
    /// detach the callback of each one that was created.
    /// </summary>
    private ConfigLoadUtils configLoadUtils;
    private ConfigLoadUtils configLoadUtils_start;
    private ConfigLoadUtils configLoadUtils_ClaimCoinDialogClosed;
    [SerializeField]
    private MapActivityCanvas mapActivityCanvas;

    /// <summary>
    /// True while a queued auto dialog is being shown; DialogClosed clears it.
    /// </summary>
    private bool dialogShowing = false;

    /// <summary>
    /// Description dialogs waiting to be shown, filled by AutoShowDialog and drained one at a time
    /// by ShowDialog.
    /// </summary>
    private Queue<DialogInfo> dialogQueue = new Queue<DialogInfo>();
    [SerializeField]
    private CanvasGroup cgroup;

    // Use this for initialization
    void Start() {
        Debug.Log("+++ mapSlideBtn");
        // With activities switched off, no listeners, request or countdown are set up; OnDestroy
        // checks the same flag before removing listeners.
        if (!ConsoleManager._instacne.OpenActivity) return;

        //add listener
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.ActivityConfigLoadFinish, ActivityJsonLoadFinish);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.ServerTimeGetFinished, ServerTimeGetFinished);

        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.ClaimCoinDialogClose, ClaimCoinDialogClosed);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.ActivitysRewardDialogClose, FlushAutoDialog);
        EventUtil.EventDispatcher.AddEventListener<int, bool>(GlobalEvents.SliderEventState, SliderNormal);


        // The waiting panel is shown only if some gear is already finished but unrewarded;
        // ServerTimeGet hides it when the reply arrives, whether it succeeded or not.
        WaitingPanel.SetActive(GetNeedShowRewardPanel());

        configLoadUtils_start = new ConfigLoadUtils(this.gameObject);
        // ServerTimeGet handles both the success and the failure result of this request.
        configLoadUtils_start.GetServerConfigWithTimeOut("http://game.online.example/api/wordMania/checkCurTime", ServerTimeGet, 3);

        // This returns early unless server time is already marked as synchronised in the shared
        // data.
        FlushActivityButton();

        // The countdown starts at once from whatever ServerTime is stored; ServerTimeGet restarts
        // it when a fresh time arrives.
        TimeCoroutine = StartCoroutine(ShowTime());

    }

    /// <summary>
    /// Handles slider state events. With GoOrBack true and type 1, it fades the canvas group out
    /// over 0.5 seconds and then sets the scale to zero; type 0 does nothing. With GoOrBack false,
    /// it restores the scale and fades back in after a 0.1 second delay.
    /// </summary>
    private void SliderNormal(int type, bool GoOrBack) {
        if (GoOrBack) {
            if (type == 0) {
            }
            else if (type == 1) {
                transform.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() => {
                    transform.localScale = Vector3.zero;
                }).SetEase(Ease.Linear);
            }
        }
        else {
            // Killing the tween first stops a fade-out that is still running from later zeroing
            // the scale through its OnComplete, after the scale has been restored.
            transform.GetComponent<CanvasGroup>().DOKill();
            transform.localScale = Vector3.one;
            transform.GetComponent<CanvasGroup>().DOFade(1, 0.5f).SetDelay(0.1f).SetEase(Ease.Linear);

        }
    }

    void OnDestroy() {
        // Pending request callbacks are detached first, so a late server reply does not call back
        // into this destroyed component.
        if (configLoadUtils != null) {
            configLoadUtils.RemoveCallBack();
        }


        if (configLoadUtils_start != null) {
            configLoadUtils_start.RemoveCallBack();
        }

        if (configLoadUtils_ClaimCoinDialogClosed != null) {
            configLoadUtils_ClaimCoinDialogClosed.RemoveCallBack();
        }

        // Teardown goes on when the console manager is already gone. Listeners are removed only
        // when activities were enabled, matching what Start added.
        if (ConsoleManager._instacne && !ConsoleManager._instacne.OpenActivity) return;

        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.ActivityConfigLoadFinish, ActivityJsonLoadFinish);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.ServerTimeGetFinished, ServerTimeGetFinished);

        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.ClaimCoinDialogClose, ClaimCoinDialogClosed);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.ActivitysRewardDialogClose, FlushAutoDialog);

        EventUtil.EventDispatcher.RemoveEventListener<int, bool>(GlobalEvents.SliderEventState, SliderNormal);
    }

    /// <summary>
    /// 添加监听者
    /// </summary>
    /// <param name="type"></param>
    /// <param name="TimeAction"></param>
    /// <param name="addOrDelete"></param>
    public void AddAction(ActivityEnum type, Action<string> TimeAction, bool addOrDelete) {
        // addOrDelete true subscribes the callback and calls it at once with the last formatted
        // countdown, which is empty before the first tick, so it has a value without waiting a
        // second. false unsubscribes. Other enum values are ignored.
        switch (type) {
            case ActivityEnum.Coin:
                if (addOrDelete) {
                    coinTimeAction += TimeAction;
                    if (TimeAction != null) {
                        TimeAction(coinTime);
                    }
                }
                else {
                    coinTimeAction -= TimeAction;
                }
                break;
            case ActivityEnum.Combo:
                if (addOrDelete) {
                    combTimeAction += TimeAction;
                    if (TimeAction != null) {
                        TimeAction(CombTime);
                    }
                }
                else {
                    combTimeAction -= TimeAction;
                }
                break;
            case ActivityEnum.Level:
                if (addOrDelete) {
                    levelTimeAction += TimeAction;
                    if (TimeAction != null) {
                        TimeAction(LevelTime);
                    }
                }
                else {
                    levelTimeAction -= TimeAction;
                }
                break;
        }
    }

    /// <summary>
    /// After the claim-coin dialog closes, this re-checks the waiting panel and requests server
    /// time again. ServerTimeGet then reruns the reward checks and the button refresh.
    /// </summary>
    private void ClaimCoinDialogClosed() {
        WaitingPanel.SetActive(GetNeedShowRewardPanel());
        configLoadUtils_ClaimCoinDialogClosed = new ConfigLoadUtils(this.gameObject);
        configLoadUtils_ClaimCoinDialogClosed.GetServerConfigWithTimeOut("http://game.online.example/api/wordMania/checkCurTime", ServerTimeGet, 3.0f);

    }

    private void ActivityJsonLoadFinish() {
    }

    private void ServerTimeGetFinished() {
    }

    /// <summary>
    /// Handles the time reply for both Start and ClaimCoinDialogClosed, and hides the waiting panel
    /// before checking the result.
    /// </summary>
    private void ServerTimeGet(bool okOrNot, string text) {
        if (WaitingPanel) {
            WaitingPanel.SetActive(false);
        }

        if (!this.gameObject) return;
        // A reply of 23 characters or fewer counts as a failure, just as okOrNot false does.
        // Otherwise it is read as JSON whose data.time is converted from Unix time to a DateTime.
        if (okOrNot && text.Length > 23) {
            ServerTimeData serverTimeData = JsonConvert.DeserializeObject<ServerTimeData>(text);
            AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTime = CUtils.UnixToDateTime(serverTimeData.data.time);
            AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTimeSynchroed = true;

            // Order matters: the reward list must be built before DoGiftRewardAnim, which opens
            // panels from it, clears it, and goes on to offers or auto dialogs only when no panel
            // was opened.
            CheckActivitysNeedRewardGifts();

            DoGiftRewardAnim();
            ServerTimeReachAble(true);

            // The countdown is restarted so its remaining spans are recomputed from the new server
            // time.
            if (TimeCoroutine != null) {
                StopCoroutine(TimeCoroutine);
            }
            TimeCoroutine = StartCoroutine(ShowTime());
        }
        else {
            TalvoZa.Log.Info("获取服务器时间失败");
            AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTimeSynchroed = false;
            ServerTimeReachAble(false);
        }

        // Runs on success and on failure alike; FlushActivityButton still returns early when
        // synchronisation failed.
        AppFacade.Instance.GetDataManager().CurrentActivityData.HandleValidActivitys();
        FlushActivityButton();
        // The failure toast appears only if an activity button had already been shown.
        if (!okOrNot || text.Length <= 23) {
            if (HasActivitysInMap) {
                Toast.instance.ShowMessage("No network connection detected,\n try again later.", 3f, ToastPositionEnum.middle, 38);
            }
        }
        // Buttons are refreshed a second time 0.1 seconds later through WaitForFlushButton.
        StartCoroutine(WaitForFlushButton());
    }
    IEnumerator WaitForFlushButton() {
        yield return new WaitForSeconds(0.1f);
        FlushActivityButton();
    }
    // chaning to foreground 
    private void BackHomeServerTimeGet(bool okOrNot, string text) {
        // Unlike ServerTimeGet, this focus-return handler runs no reward checks or auto dialogs,
        // and it shows the network toast on any failure.
        if (!this.gameObject) return;
        if (WaitingPanel) {
            WaitingPanel.SetActive(false);
        }

        if (okOrNot && text.Length > 23) {
            ServerTimeData serverTimeData = JsonConvert.DeserializeObject<ServerTimeData>(text);
            AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTime = CUtils.UnixToDateTime(serverTimeData.data.time);
            AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTimeSynchroed = true;

            ServerTimeReachAble(true);

            if (TimeCoroutine != null) {
                StopCoroutine(TimeCoroutine);
            }
            TimeCoroutine = StartCoroutine(ShowTime());
        }
        else {
            TalvoZa.Log.Info("获取服务器时间失败");
            AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTimeSynchroed = false;
            ServerTimeReachAble(false);
            Toast.instance.ShowMessage("No network connection detected,\n try again later.", 3f, ToastPositionEnum.middle, 38);

        }

        AppFacade.Instance.GetDataManager().CurrentActivityData.HandleValidActivitys();
        FlushActivityButton();
    }
    /// <summary>
    /// 刷新活动按钮
    /// </summary>
    private void FlushActivityButton() {
        // Without a synchronised server time the button state is left as it is.
        if (!AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTimeSynchroed) return;
        // ActivitysNum is recounted from zero on each call.
        AppFacade.Instance.GetDataManager().CurrentActivityData.ActivitysNum = 0;

        Dictionary<string, ActivityItemData> activityData = AppFacade.Instance.GetDataManager().CurrentActivityData.ActivityData.activitys;
        // An activity counts as shown when its progress reports showIcon or its type's IconShow
        // flag in ProcessData is already set; that flag is then set true. For example, a Level
        // activity with showIcon false still counts while LevelIconShow is true, until
        // SetActivityButtonDisable clears it.
        foreach (var current in activityData.Values) {
            if (current.GetActivitysProgress().showIcon || AppFacade.Instance.GetDataManager().ProcessData.CoinIconShow) {
                if (current.activityType == ActivityEnum.Coin.ToString()) {
                    HasActivitysInMap = true;
                    AppFacade.Instance.GetDataManager().CurrentActivityData.ShowCoinItem = true;
                    AppFacade.Instance.GetDataManager().CurrentActivityData.ActivitysNum++;
                    AppFacade.Instance.GetDataManager().ProcessData.CoinIconShow = true;
                    // An activity has one type, so the remaining type checks are skipped.
                    continue;
                }
            }
            if (current.GetActivitysProgress().showIcon || AppFacade.Instance.GetDataManager().ProcessData.ComboIconShow) {

                if (current.activityType == ActivityEnum.Combo.ToString()) {
                    HasActivitysInMap = true;
                    AppFacade.Instance.GetDataManager().CurrentActivityData.ShowCombItem = true;
                    AppFacade.Instance.GetDataManager().ProcessData.ComboIconShow = true;
                    AppFacade.Instance.GetDataManager().CurrentActivityData.ActivitysNum++;
                    continue;
                }
            }
            if (current.GetActivitysProgress().showIcon || AppFacade.Instance.GetDataManager().ProcessData.LevelIconShow) {
                if (current.activityType == ActivityEnum.Level.ToString()) {
                    HasActivitysInMap = true;
                    AppFacade.Instance.GetDataManager().CurrentActivityData.ShowLevelItem = true;
                    AppFacade.Instance.GetDataManager().ProcessData.LevelIconShow = true;
                    AppFacade.Instance.GetDataManager().CurrentActivityData.ActivitysNum++;
                }
            }


        }
    }
    private void FlushAutoDialog() {
        // Skipped entirely while Show13UserGuid is set.
        if (AppFacade.Instance.GetDataManager().ProcessData.Show13UserGuid) return;
        bool flag = false;
        Dictionary<string, ActivityItemData> activityData = AppFacade.Instance.GetDataManager().CurrentActivityData.ActivityData.activitys;
        foreach (var current in activityData.Values) {
            // For each activity whose icon shows, AutoShowDialog may queue the description dialog
            // for its type.
            if (current.GetActivitysProgress().showIcon) {
                if (current.activityType == ActivityEnum.Combo.ToString()) {
                    flag = AutoShowDialog(current, DialogType.ActivityCombDesDialog);
                }
            }
            if (current.GetActivitysProgress().showIcon) {
                if (current.activityType == ActivityEnum.Level.ToString()) {
                    flag = AutoShowDialog(current, DialogType.ActivityLevelDesDialog);
                }
            }
            if (current.GetActivitysProgress().showIcon) {
                if (current.activityType == ActivityEnum.Coin.ToString()) {
                    flag = AutoShowDialog(current, DialogType.ActivityCoinDesDialog);
                }
            }
            // Every activity type is appended to the shared string after its check, so later calls
            // treat it as already auto-shown.
            AppFacade.Instance.GetDataManager().ProcessData.AutoShowActivitysDialogIDs += current.activityType;
        }

        //过滤防止重复弹窗
        foreach (var current in activityData.Values) {
            if (!AppFacade.Instance.GetDataManager().ProcessData.AutoShowActivitysDialogIDs.Contains(current.activityType)) {
                AppFacade.Instance.GetDataManager().ProcessData.AutoShowActivitysDialogIDs += current.activityType;
            }
        }

    }
    /// <summary>
    /// Collects every activity that has at least one finished gear whose reward was not yet given;
    /// an activity with several such gears is added only once.
    /// </summary>
    private void CheckActivitysNeedRewardGifts() {
        var data = AppFacade.Instance.GetDataManager().CurrentActivityData.ActivityData;

        foreach (var item in data.activitys.Values) {
            foreach (var gear in item.SelfProgress.GearDictionary.Values) {
                if (gear.Finish && !gear.rewarded) {
                    TalvoZa.Log.Info("需要弹出面板给奖励");

                    if (!NeedRewardItemDatas.Contains(item)) {
                        NeedRewardItemDatas.Add(item);
                        TalvoZa.Log.Info("完成大活动次数:" + NeedRewardItemDatas.Count);
                    }
                    else {
                        TalvoZa.Log.Info("完成了多个");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same test as CheckActivitysNeedRewardGifts but stops at the first match; it decides
    /// whether the waiting panel is shown.
    /// </summary>
    private bool GetNeedShowRewardPanel() {
        var data = AppFacade.Instance.GetDataManager().CurrentActivityData.ActivityData;

        foreach (var item in data.activitys.Values) {
            foreach (var gear in item.SelfProgress.GearDictionary.Values) {
                if (gear.Finish && !gear.rewarded) {
                    return true;
                }
            }
        }

        return false;
    }

    private void DoGiftRewardAnim() {
        bool flag = true;
        if (NeedRewardItemDatas.Count > 0) {
            for (int i = 0; i < NeedRewardItemDatas.Count; i++) {
                // activityType is parsed into ActivityEnum, and Enum.Parse throws for a string
                // that is not an enum name. Each matching entry opens its reward panel and clears
                // flag.
                switch (((ActivityEnum)Enum.Parse(typeof(ActivityEnum), NeedRewardItemDatas[i].activityType))) {
                    case ActivityEnum.Combo:
                        flag = false;
                        TalvoZa.Log.Info("comb面板有奖励需要弹出");
                        mapActivityCanvas.ShowPanel(ActivityEnum.Combo, true);
                        break;
                    case ActivityEnum.Coin:
                        flag = false;
                        TalvoZa.Log.Info("coin面板有奖励需要弹出");
                        mapActivityCanvas.ShowPanel(ActivityEnum.Coin, true);
                        break;
                    case ActivityEnum.Level:
                        flag = false;
                        TalvoZa.Log.Info("level面板有奖励需要弹出");
                        mapActivityCanvas.ShowPanel(ActivityEnum.Level, true);
                        break;
                }
            }

            TalvoZa.Log.Info("活动奖励次数" + NeedRewardItemDatas[0].activityType + ":" + NeedRewardItemDatas[0].SelfProgress.GearDictionary.Count);
            // ActivityGifts goes up by one per call that has entries, not once per activity.
            AppFacade.Instance.GetDataManager().ProcessData.ActivityGifts++;
        }
        // Cleared so a later reply does not reopen the same panels.
        NeedRewardItemDatas.Clear();

        // When no reward panel was opened, a subscription offer takes priority if the store config
        // offers one and it has not been auto-shown before; otherwise the description dialogs are
        // considered.
        if (flag) {

            bool b = false;
            var con = AppFacade.Instance.GetDataManager().BusinessData.ConfigData;
            IapStore storeData = con.IapStore;
            IapItem item = null;

            if (storeData != null) {
                b = storeData.MapSlideShowSunscription(out item);
            }

            if (b && item != null && !AppFacade.Instance.GetDataManager().ProcessData.AutoShowActivitysDialogIDs.Contains("Sunscription")) {

                // Recorded in the same string used for activity types, so the Contains check above
                // skips the offer next time.
                AppFacade.Instance.GetDataManager().ProcessData.AutoShowActivitysDialogIDs += "Sunscription";

                int level = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
                string groupTag = AppFacade.Instance.GetDataManager().BusinessData.PlayerTag;
                string groupId = AppFacade.Instance.GetDataManager().ShopData.GroupId;
                ReportDataManager.SubscriptionActivityOnClick(level.ToString(), groupTag, groupId, item.productId);

                AppFacade.Instance.GetDataManager().ShopData.SubDialogOpenStyle = PurchaseData.SubscriptionDialogOpenStype.e_activity;
                // productCoins must parse as an int, or int.Parse throws.
                DialogData dialogData = new DialogData(int.Parse(item.productCoins), item);
                DialogController.instance.ShowDialog(DialogType.SubscriptionDialog, DialogShow.REPLACE_CURRENT, dialogData);
            }
            else {

                FlushAutoDialog();
            }
        }

    }

    /// <summary>
    /// End times are read only once, when the coroutine starts. Each remaining span is the end time
    /// minus the stored ServerTime, and one second is taken off before every display. For example,
    /// an end 10 seconds after ServerTime shows a 9-second span on the first tick.
    /// </summary>
    IEnumerator ShowTime() {
        // A type with no activity gets the 1970 default from GetActivityItemData, which makes a
        // negative span.
        var level = DateTime.Parse(GetActivityItemData(ActivityEnum.Level));
        var coin = DateTime.Parse(GetActivityItemData(ActivityEnum.Coin));
        var combo = DateTime.Parse(GetActivityItemData(ActivityEnum.Combo));

        TalvoZa.Log.Info("显示时间:" + level);
        TalvoZa.Log.Info("显示时间:" + coin);
        TalvoZa.Log.Info("显示时间:" + combo);

        TimeSpan longtimes = new TimeSpan(0, 0, 0, 1);
        TimeSpan levelTime = level - AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTime;
        TimeSpan coinTime = coin - AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTime;
        TimeSpan combTime = combo - AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTime;

        TalvoZa.Log.Info("服务器时间:" + AppFacade.Instance.GetDataManager().CurrentActivityData.ServerTime);
        // Runs until ServerTimeGet or BackHomeServerTimeGet stops it and starts a new one, or
        // until the component is destroyed.
        while (true) {
            levelTime = levelTime.Subtract(longtimes);   
            LevelTime = CUtils.GetFormatTime(levelTime);

            if (levelTimeAction != null) {
                levelTimeAction(LevelTime);
            }
            if (AppFacade.Instance.GetDataManager().CurrentActivityData.LevelText) {
                AppFacade.Instance.GetDataManager().CurrentActivityData.LevelText.text = LevelTime;
            }
            levelTimeShowText.text = LevelTime;

            coinTime = coinTime.Subtract(longtimes);
            this.coinTime = CUtils.GetFormatTime(coinTime);

            if (coinTimeAction != null) {
                coinTimeAction(this.coinTime);
            }
            if (AppFacade.Instance.GetDataManager().CurrentActivityData.CoinText) {
                AppFacade.Instance.GetDataManager().CurrentActivityData.CoinText.text = this.coinTime;
            }
            coinTimeShowText.text = this.coinTime;

            combTime = combTime.Subtract(longtimes);
            CombTime = CUtils.GetFormatTime(combTime);

            if (combTimeAction != null) {
                combTimeAction(CombTime);
            }
            if (AppFacade.Instance.GetDataManager().CurrentActivityData.CombText) {
                AppFacade.Instance.GetDataManager().CurrentActivityData.CombText.text = CombTime;
            }
            combTimeShowText.text = CombTime;

            // A button is hidden only when its string exactly equals "00:00:00", and the check
            // repeats on every tick.
            if (this.coinTime.Equals("00:00:00")) {
                SetActivityButtonDisable(ActivityEnum.Coin);
            }
            if (LevelTime.Equals("00:00:00")) {
                SetActivityButtonDisable(ActivityEnum.Level);
            }
            if (CombTime.Equals("00:00:00")) {
                SetActivityButtonDisable(ActivityEnum.Combo);
            }
            yield return new WaitForSeconds(1.0F);

        }
    }

    /// <summary>
    /// Hides the button and clears both the IconShow flag in ProcessData and the ShowXItem flag in
    /// the activity data, so FlushActivityButton counts the activity again only if its progress
    /// reports showIcon.
    /// </summary>
    private void SetActivityButtonDisable(ActivityEnum type) {

        switch (type) {
            case ActivityEnum.Combo:
                AppFacade.Instance.GetDataManager().ProcessData.ComboIconShow = false;
                comobButton.SetActive(false);
                AppFacade.Instance.GetDataManager().CurrentActivityData.ShowCombItem = false;
                break;
            case ActivityEnum.Coin:
                AppFacade.Instance.GetDataManager().ProcessData.CoinIconShow = false;
                coinButton.SetActive(false);
                AppFacade.Instance.GetDataManager().CurrentActivityData.ShowCoinItem = false;
                break;
            case ActivityEnum.Level:
                AppFacade.Instance.GetDataManager().ProcessData.LevelIconShow = false;
                levelButton.SetActive(false);
                AppFacade.Instance.GetDataManager().CurrentActivityData.ShowLevelItem = false;
                break;
        }
    }

    /// <summary>
    /// Returns the endTime string of the first activity of this type. If there is none, it returns
    /// the 1970 epoch as a current-culture string, which DateTime.Parse in ShowTime reads back.
    /// </summary>
    private string GetActivityItemData(ActivityEnum typEnum) {
        Dictionary<string, ActivityItemData> activityData = AppFacade.Instance.GetDataManager().CurrentActivityData.ActivityData.activitys;
        foreach (var current in activityData.Values) {
            if (current.activityType == typEnum.ToString()) {
                return current.endTime;
            }
        }
        return new DateTime(1970, 1, 1, 0, 0, 0, 0).ToString();
    }

    private bool AutoShowDialog(ActivityItemData current, DialogType dialogtype) {
        // Queues the dialog only when the activity asks for auto display, its type is not yet
        // recorded as shown, and at least one gear is unrewarded; it returns true only when the
        // dialog was queued.
        if (current.AutoShowDialog) {
            if (!AppFacade.Instance.GetDataManager().ProcessData.AutoShowActivitysDialogIDs.Contains(current.activityType)) {

                bool flag = false;
                foreach (var giftItem in current.SelfProgress.GearDictionary.Values) {
                    if (!giftItem.rewarded) {
                        flag = true;
                    }
                }

                if (flag) {
                    dialogQueue.Enqueue(new DialogInfo(dialogtype, current.activityType));
                    // The first queued dialog opens at once; later ones wait in the queue for
                    // DialogClosed.
                    if (!dialogShowing) {
                        ShowDialog();
                        dialogShowing = true;
                    }
                    return true;

                }

            }
        }
        return false;

    }


    void ShowDialog() {
        // The type is recorded as auto-shown when it is dequeued, and the dialog is stacked with
        // DialogClosed and ClickGo as its callbacks.
        if (dialogQueue.Count > 0) {
            DialogInfo info = dialogQueue.Dequeue();
            AppFacade.Instance.GetDataManager().ProcessData.AutoShowActivitysDialogIDs += info.currentType;
            DialogData data = new DialogData(DialogClosed, ClickGo);
            DialogController.instance.ShowDialog(info.type, DialogShow.STACK, data);
        }
    }

    /// <summary>
    /// Chains to the next queued dialog, if any.
    /// </summary>
    void DialogClosed() {
        dialogShowing = false;
        ShowDialog();
    }

    /// <summary>
    /// Choosing go drops all remaining queued dialogs, so any later ShowDialog call finds nothing
    /// to show.
    /// </summary>
    private void ClickGo() {
        dialogQueue.Clear();
    }

    private void ServerTimeReachAble(bool reach) {
        // Looks up the sidebar by type rather than through the mapSidebar field, then saves
        // reachability into ProcessData.
        MapSidebar mapSidebar = FindObjectOfType<MapSidebar>();
        mapSidebar.ServerTimeReachable(reach);
        AppFacade.Instance.GetDataManager().ProcessData.TimeServerReachAble = reach;
    }

    void OnApplicationFocus(bool focus) {
        // Each time focus returns and an activity button has been shown, server time is fetched
        // again and handled by BackHomeServerTimeGet; the new helper replaces configLoadUtils, so
        // OnDestroy detaches only the latest one.
        if (focus) {
            if (HasActivitysInMap) {
                TalvoZa.Log.Info(" 获取焦点 请求网络时间");
                configLoadUtils = new ConfigLoadUtils(this.gameObject);
                configLoadUtils.GetServerConfig("http://game.online.example/api/wordMania/checkCurTime", BackHomeServerTimeGet, this.gameObject);
            }
        }
    }
}
/// <summary>
/// Pairs a dialog type to open with the activity type string that ShowDialog records when it is
/// dequeued.
/// </summary>
class DialogInfo {
    public DialogType type;
    public string currentType;
    public DialogInfo(DialogType type, string currentType) {
        this.currentType = currentType;
        this.type = type;
    }
}
