/*
 * Shows the Coin activity's milestone panel: a vertical progress bar, one row per gear, and a
 * reward dialog for each gear passed since the panel was last shown. Start loads the activity data
 * and builds the sorted threshold list that the bar height is interpolated over. It then marks
 * newly reached gears as rewarded, queues them in gearTargetList, builds the rows and starts the
 * animation. The bar grows to the next queued gear and opens its reward dialog, and the dialog's
 * callback IncressNestSelfAndclose resumes the bar, so the queue empties one dialog at a time.
 * Once the queue is empty, the bar grows to the current progress and the panel closes.
 * LastDisplayProgress is saved as soon as the animation starts, so reopening the panel does not
 * queue the same gears again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinsPanel : ActivityPanel
{

    /// <summary>
    /// Its height is set in pixels from GetProgressBarHight, and the width is always rewritten as
    /// 28.
    /// </summary>
    public Image progressBar;

    /// <summary>
    /// Row prefab instantiated once per gear in BuildPanel; it must carry a CoinPanelContent
    /// component.
    /// </summary>
    public GameObject ActivityItmes;

    /// <summary>
    /// Reward prefabs indexed directly by a gear's reward id; an id past the end leaves that reward
    /// slot without a prefab.
    /// </summary>
    public GameObject[] ActivityGiftItmes;

    private ActivityItemData ItemData;
    /// <summary>
    /// Saved record of the gear with the highest threshold; its progress and LastDisplayProgress
    /// drive the whole panel.
    /// </summary>
    private ActivityItemNativeData selfNativeData;
    /// <summary>
    /// Highest gear threshold, used to switch the progress text to Max.
    /// </summary>
    private int MaxGear;
    //里程碑内容父物体
    public Transform ActivityItmes_content;
    //倒计时
    public Text ActivityTimeText;
    public Text currentProgressText;
    private MapSlideButton button;
    //根据档位属性决定的进度长度
    private int[] progressbarGear = {
        0, 40, 180, 320, 460, 600, 730, 740
    };
    //当前进度条长度
    private float currentHight;
    /// <summary>
    /// Progress already shown on an earlier opening; gears above it and up to progress are the ones
    /// that still get a dialog.
    /// </summary>
    private int LastDisplayProgress;
    /// <summary>
    /// Sorted thresholds the bar is interpolated over: 0, every gear, then one above the top gear.
    /// Index i pairs with progressbarGear[i].
    /// </summary>
    private List<int> Progress_Gears = new List<int>();
    private int progress;
    /// <summary>
    /// Rows created by BuildPanel and refreshed together by FlushButtonStates.
    /// </summary>
    List<CoinPanelContent> CoinPanelContentList = new List<CoinPanelContent>();
    public CanvasGroup cgroup;
    /// <summary>
    /// Order matters here: SubProgressHight must fill Progress_Gears before any height is computed,
    /// and gearTargetList must be filled before IncressNestSelf chooses between animating to the
    /// next gear and animating to the current progress. With no activity data the panel fades out
    /// at once and the rest of Start does not run.
    /// </summary>
    public override void Start()
    {
        base.Start();
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.ActivityPanelShowRubyState, false);
        cgroup.DOFade(1, 0.5f);
        ItemData = CUtils.GetNecessaryData(ActivityEnum.Coin);
        TalvoZa.Log.Info("--->coinsPanel1");
        if (ItemData == null)
        {
            TalvoZa.Log.Info("--->coinsPanel2");
            ClosePanel(0);
            return;
        }
        TalvoZa.Log.Info("--->coinsPanel3");
        selfNativeData = GetSelfNativeData();
        //最大档位
        TalvoZa.Log.Info("--->coinsPanel4");
        MaxGear = GetMaxGear();
        TalvoZa.Log.Info("--->coinsPanel5");
        ShowTime();
        TalvoZa.Log.Info("--->coinsPanel6");
        //补充进度长度
        SubProgressHight();
        TalvoZa.Log.Info("--->coinsPanel7");
        LastDisplayProgress = selfNativeData.LastDisplayProgress;
        TalvoZa.Log.Info("--->coinsPanel8");
        currentHight = GetProgressBarHight(LastDisplayProgress);
        TalvoZa.Log.Info("--->coinsPanel9");
        progress = selfNativeData.progress;
        gearTargetList = GetAllGearHight();
        TalvoZa.Log.Info("--->coinsPanel10");
        SubGifts();
        TalvoZa.Log.Info("--->coinsPanel11");
        RewardGifts();
        TalvoZa.Log.Info("--->coinsPanel12");
        StartCoroutine(BuildPanel());
        TalvoZa.Log.Info("--->coinsPanel13");
        IncressNestSelf();
        TalvoZa.Log.Info("--->coinsPanel14");

    }
    /// <summary>
    /// Unregisters the countdown callback added by ShowTime and restores the ruby display hidden in
    /// Start.
    /// </summary>
    void OnDestroy()
    {
        if (button)
        {
            button.AddAction(ActivityEnum.Coin, GetTime, false);
        }
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.ActivityPanelShowRubyState, true);
    }
    //获得要弹出的列表
    List<ActivityItemGearData> GetAllGearHight()
    {
        // Gears in the range (LastDisplayProgress, progress] are appended to gearTargetList and
        // flagged rewarded before any dialog is shown, and the flags are saved straight away.
        // Example: last shown 15, progress 45, gears 10 to 60 in steps of 10, so gears 20, 30 and
        // 40 are queued.
        float num = LastDisplayProgress;

        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            //召回丢失的道具，如果遍历   有丢失的
            if (ItemData.gearItems[i].gear > num && ItemData.gearItems[i].gear <= progress)
            {
                TalvoZa.Log.Error("获得这一个奖励" + ItemData.gearItems[i].gear);
                gearTargetList.Add(ItemData.gearItems[i]);
                ItemData.SelfProgress.GearDictionary[ItemData.gearItems[i].gearType].rewarded = true;
            }
        }
        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
        //冲对进度排好
        gearTargetList = gearTargetList.OrderBy(x => x.gear).ToList();
        return gearTargetList;
    }
    //补充内容里程碑
    void SubGifts()
    {
    }
    /// <summary>
    /// Entry point for the bar animation. With nothing queued, it grows the bar from the last shown
    /// height to the current progress, or sets it directly when it is already there or higher.
    /// Otherwise it starts the first reward step. The panel stays open on this path.
    /// </summary>
    void IncressNestSelf()
    {
        SetProgressTextMAX(progress);
        TalvoZa.Log.Info("--->coinsPanel15");
        if (gearTargetList.Count == 0)
        {
            TalvoZa.Log.Info("--->coinsPanel16");
            if (currentHight < GetProgressBarHight(progress))
            {
                //最终进度在上个缓存进度的上面
                StartCoroutine(IncreassToCurrentProgress(false));
                TalvoZa.Log.Info("--->coinsPanel17");
            }
            else
            {
                TalvoZa.Log.Info("--->coinsPanel18");
                float number = GetProgressBarHight(progress);
                // Setting the height directly also lowers a bar whose cached height is above the
                // current progress.
                progressBar.rectTransform.sizeDelta = new Vector2(28, number);
            }
            TalvoZa.Log.Info("--->coinsPanel19");


        }
        else
        {
            TalvoZa.Log.Info("--->coinsPanel20");
            StartCoroutine(IncressNestTarget());
        }
        TalvoZa.Log.Info("--->coinsPanel21");

        //存储缓存进度
        selfNativeData.LastDisplayProgress = selfNativeData.progress;
        // Saved before the coroutines finish, so closing the panel mid-animation still marks this
        // progress as shown.
        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
    }
    /// <summary>
    /// Callback of each reward dialog. It repeats IncressNestSelf's choice, but while another gear
    /// is queued the chain moves on to that gear's dialog, and on the final step the panel closes
    /// with a one second delay.
    /// </summary>
    void IncressNestSelfAndclose()
    {
        SetProgressTextMAX(progress);
        if (gearTargetList.Count == 0)
        {
            if (currentHight < GetProgressBarHight(progress))
            {
                StartCoroutine(IncreassToCurrentProgress(true));
            }
            else
            {
                float number = GetProgressBarHight(progress);
                // The resize is skipped if the bar object has been destroyed; the close still
                // runs.
                if (progressBar)
                {
                    progressBar.rectTransform.sizeDelta = new Vector2(28, number);
                }
                ClosePanel(1);
            }


        }
        else
        {
            StartCoroutine(IncressNestTarget());
        }
        //存储缓存进度
        selfNativeData.LastDisplayProgress = selfNativeData.progress;
        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
    }

    /// <summary>
    /// Grows the bar by IncreaseDistance every IncreaseDistanceTime seconds from currentHight until
    /// it reaches the height for progress; the last step can overshoot by less than one
    /// IncreaseDistance. When close is true the panel closes after the frame ends.
    /// </summary>
    IEnumerator IncreassToCurrentProgress(bool close)
    {
        TalvoZa.Log.Info("--->coinsPanel21");
        float number = GetProgressBarHight(progress);
        SetProgressTextMAX(progress);
        progressBar.rectTransform.sizeDelta = new Vector2(28, currentHight);
        TalvoZa.Log.Info("--->coinsPanel22");
        while (currentHight < number)
        {
            yield return new WaitForSeconds(IncreaseDistanceTime);
            currentHight += IncreaseDistance;
            progressBar.rectTransform.sizeDelta = new Vector2(28, currentHight);
        }
        yield return new WaitForEndOfFrame();
        if (close)
            ClosePanel(1);

        TalvoZa.Log.Info("--->coinsPanel23");
    }

    /// <summary>
    /// Triggers the hide animation at once, then fades the canvas group out over 0.5 seconds after
    /// delay seconds. Only when the fade completes is the panel closed and the close sound played.
    /// </summary>
    void ClosePanel(float delay)
    {

        GetComponent<Animator>().SetTrigger("hide");
        cgroup.DOFade(0, 0.5f).OnComplete(() => {
            MapActivityCanvas.ClosePanel();
            Sound.instance.Play(Sound.Others.PanelClose);
        }).SetDelay(delay);
    }

    /// <summary>
    /// Handles one queued gear: the bar grows to that gear's height, the rows are refreshed, its
    /// reward dialog opens and the gear leaves the queue. The next gear is handled only when the
    /// dialog's callback calls IncressNestSelfAndclose.
    /// </summary>
    IEnumerator IncressNestTarget()
    {
        if (gearTargetList.Count == 0)
            yield break;
        float number = GetProgressBarHight(gearTargetList[0].gear);
        //进度文本
        SetProgressTextMAX(progress);
        // currentHight carries over between steps, so each gear's growth starts where the previous
        // one stopped.
        progressBar.rectTransform.sizeDelta = new Vector2(28, currentHight);
        while (currentHight < number)
        {
            yield return new WaitForSeconds(IncreaseDistanceTime);
            currentHight += IncreaseDistance;
            progressBar.rectTransform.sizeDelta = new Vector2(28, currentHight);
        }
        yield return new WaitForEndOfFrame();

        FlushButtonStates(gearTargetList[0].gear);
        TalvoZa.Log.Info("读完一个进度");
        ShowGiftDialog(gearTargetList[0]);
        gearTargetList.RemoveAt(0);
    }

    public void ClickDes()
    {
         // Opens the help dialog with the activity's rule title and rule text.
         DialogController.instance.ShowDialog(DialogType.ActivityHelpDialog, DialogShow.STACK ,new DialogData(ItemData.activeRuleTittle, ItemData.activeRule));
    }

    //按钮显示时间
    void ShowTime()
    {
        // The countdown text is only updated while a MapSlideButton exists in the scene; OnDestroy
        // removes the same callback.
        button = FindObjectOfType<MapSlideButton>();
        if (button)
        {
            button.AddAction(ActivityEnum.Coin, GetTime, true);
        }
    }
    void GetTime(string time)
    {
        ActivityTimeText.text = time;
    }

    IEnumerator BuildPanel()
    {
        // After a one frame delay, rows are created highest gear first, one per frame. Each row
        // gets the saved gear records and whether its gear is still above the last shown progress.
        yield return null;
        List<ActivityItemGearData> gearItems = ItemData.gearItems.OrderByDescending(x => x.gear).ToList();
        for (int i = 0; i < gearItems.Count; i++)
        {
            var content = Instantiate(ActivityItmes);
            yield return content;
            content.transform.SetParent(ActivityItmes_content, false);
            CoinPanelContent con = content.GetComponent<CoinPanelContent>();
            CoinPanelContentList.Add(con);
            con.SetNecessaryElement(this, gearItems[i],ItemData.GetActivitysProgress().GearDictionary, (LastDisplayProgress < gearItems[i].gear));
        }
    }
    //获得进度条档位
    void SubProgressHight()
    {
        // The leading 0 gives progress below the first gear a span that starts at the bottom of
        // the bar.
        Progress_Gears.Add(0);
        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            Progress_Gears.Add(ItemData.gearItems[i].gear);
        }
        // Sorting matters because GetAreaNum takes the last threshold that is not above progress.
        Progress_Gears.Sort();
        if (Progress_Gears.Count < 7)
        {
            TalvoZa.Log.Error("活动长度小于7");
        }
        // The extra entry one above the top gear gives the last real gear a span to interpolate
        // toward. With more than six gears, the upper slots share the last height in progressbarGear.
        Progress_Gears.Add(Progress_Gears[Progress_Gears.Count - 1] + 1);
    }
    /// <summary>
    /// Picks the gear with the largest threshold, the later one on ties, and returns its saved
    /// record; if the save has none, a fresh record is returned.
    /// </summary>
    ActivityItemNativeData GetSelfNativeData()
    {
        int gear = 0;
        int gearType = 0;
        //获取最大档位
        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            if (ItemData.gearItems[i].gear >= gear)
            {
                gear = ItemData.gearItems[i].gear;
                gearType = ItemData.gearItems[i].gearType;
            }
        }
        if (ItemData.GetActivitysProgress().GearDictionary.ContainsKey(gearType))
        {
            return ItemData.GetActivitysProgress().GearDictionary[gearType];
        }
        else
        {
            TalvoZa.Log.Info("本地存档不存在这个档位");
            return new ActivityItemNativeData();
        }
    }
    //活动最大档位
    int GetMaxGear()
    {
        // Returns 0 when the activity has no gears.
        int gear = 0;
        //获取最大档位
        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            if (ItemData.gearItems[i].gear >= gear)
            {
                gear = ItemData.gearItems[i].gear;
            }
        }
        return gear;
    }
    //获得近度条的高度
    float GetProgressBarHight(int progress)
    {
        // Example with gears 10 to 60 in steps of 10: Progress_Gears is 0,10,...,60,61. Progress
        // 25 falls between index 2 (20) and index 3 (30), with heights 180 and 320, so the result
        // is 5/10*140+180 = 250. Progress 60 gives 730, and anything from 61 up sits on the last
        // index and returns 740.
        int[] gearNum = GetAreaNum(progress);
        int startHeight = progressbarGear[Mathf.Min(gearNum[0], progressbarGear.Length - 1)];
        int endHeight = progressbarGear[Mathf.Min(gearNum[1], progressbarGear.Length - 1)];
        int area = endHeight - startHeight;
        int gearArea = Progress_Gears[gearNum[1]] - Progress_Gears[gearNum[0]];
        int progressOffset = progress - Progress_Gears[gearNum[0]];
        if (gearNum[0] == gearNum[1])
        {
            return startHeight;
        }
        else
        {
            return (float)progressOffset / gearArea * area + startHeight;
        }
    }
    //保险起见（获得当前档位）
    int[] GetAreaNum(int progress)
    {
        // Returns the index of the last threshold at or below progress and the index after it, or
        // the same index twice at the top of the list. Progress below 0 keeps the default pair 0
        // and 1.
        int[] result = { 0, 1 };
        for (int i = 0; i < Progress_Gears.Count; i++)
        {
            if (progress >= Progress_Gears[i])
            {
                result[0] = i;
            }
        }
        if (result[0] >= Progress_Gears.Count - 1)
        {
            result[1] = result[0];
        }
        else
        {
            result[1] = result[0] + 1;
        }
        return result;
    }

    //越过档位弹窗展示
    List<ActivityItemGearData> GetGiftsList(int lastProgress, int currentProgress)
    {
        List<ActivityItemGearData> result = new List<ActivityItemGearData>();
        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            if (ItemData.gearItems[i].gear > lastProgress && ItemData.gearItems[i].gear <= currentProgress)
            {
                result.Add(ItemData.gearItems[i]);
            }
        }

        return result;
    }
    //领取奖励(唯一入口)
    void ShowGiftDialog(ActivityItemGearData GetGifts)
    {
        // Each gear has two reward slots. An id of -1 leaves that slot's prefab empty and its
        // count 0, while itemID keeps the raw ids either way.
        List<ActivityGiftData> datas = new List<ActivityGiftData>();
        GameObject[] items = new GameObject[2];
        int[] num = new int[2];
        int[] itemID = new int[2];
        itemID[0] = GetGifts.gearReward1;
        itemID[1] = GetGifts.gearReward2;
        if (GetGifts.gearReward1 != -1)
        {
            if (ActivityGiftItmes.Length > GetGifts.gearReward1)
            {
                items[0] = ActivityGiftItmes[GetGifts.gearReward1];
            }
            num[0] = (GetGifts.gearReward1Num);
        }

        if (GetGifts.gearReward2 != -1)
        {
            if (ActivityGiftItmes.Length > GetGifts.gearReward2)
            {
                items[1] = ActivityGiftItmes[GetGifts.gearReward2];
            }
            num[1] = (GetGifts.gearReward2Num);
        }
        datas.Add(new ActivityGiftData(items, num, itemID));
        // The dialog's callback continues the chain through IncressNestSelfAndclose.
        DialogController.instance.ShowDialog(DialogType.ActivityReward, DialogShow.STACK, new DialogData(datas, "Recharge " + GetGifts.gear + " dollars", IncressNestSelfAndclose));
        //结束
        ReportDataManager.PlayerFinishActivity("Coins",GetGifts.gear+"");
    }

    //在展示时刷新
    void FlushButtonStates(int gear)
    {
        // Each row updates its button against the gear just reached.
        for (int i = 0; i < CoinPanelContentList.Count; i++)
        {
            CoinPanelContentList[i].ChangeButtonState(gear);
        }
    }
    //进度文本显示
    public void SetProgressTextMAX(int progress)
    {
        // Progress equal to the top gear still shows as a dollar amount, and only progress above
        // it shows Max. Example: with a top gear of 60, progress 60 shows $60 and progress 61
        // shows Max.
        if (progress > MaxGear)
        {
            currentProgressText.text = "Max";
        }
        else
        {
            currentProgressText.text = "$" + progress;
        }

    }

    public void Go()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        DialogController.instance.ShowDialog(DialogType.Shop);
    }

    public void CloseThisPanel()
    {

        // Unlike ClosePanel, the close sound plays at once and the panel closes after a fixed 0.5
        // second timer, without the canvas fade.
        GetComponent<Animator>().SetTrigger("hide");
        Sound.instance.Play(Sound.Others.PanelClose);
        Timer.Schedule(this, .5f, () =>
        {
            MapActivityCanvas.ClosePanel();
        });
    }
}
