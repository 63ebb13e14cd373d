/*
 * Shows the Level activity panel: a vertical progress bar that climbs from the progress shown last
 * time to the saved progress, a list of reward rows, a countdown and a button that starts play.
 * Start reads the activity data and builds the sorted gear table that maps progress onto bar
 * height. It also collects every gear crossed since the last display, marks those gears rewarded
 * and saves. The bar then animates to the first crossed gear, refreshes the rows and opens a
 * reward dialog whose callback, IncressNestSelfAndClose, animates to the next crossed gear. Gears
 * are paid out one dialog at a time until the list is empty, and then the panel closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Per-open state lives in fields: Start fills Progress_Gears, currentHight and gearTargetList, and
/// the coroutines started later read and change them.
/// </summary>
public class LevelPanel : ActivityPanel
{
	//进度条的Image组件
	public Image progressBar;


    //同奖励Prefab父物体
    public GameObject ActivityItmes;

    //奖励物品预制
    public GameObject[] ActivityGiftItmes;

    //整条活动信息
    private ActivityItemData ItemData;

    //自身存档信息
    private ActivityItemNativeData selfNativeData;




    //最高档位
    private int MaxGear;
    //从本地获取的进度条对应真正长度
    private readonly int[] progressbarGear = new int[] { 0, 40, 180, 320, 460, 600, 730, 740 };

    //真正的档位、对应上面的进度条数值
    List<int> Progress_Gears = new List<int>();

    //奖励物品条目
    List<LevelPanelContent> CoinPanelContentList = new List<LevelPanelContent>();

    //奖励物品父节点
    public Transform ActivityItmes_content;

    //活动倒计时
    public Text activityTime;

    //当前进度
    public Text currentProgressText;
    /// <summary>
    /// Countdown source found in ShowTime; OnDestroy uses it again to detach GetTime while the
    /// button still exists.
    /// </summary>
    private MapSlideButton button;

    //进度条现在的高度
    private float currentHight;
    //上一次显示的进度
    private int LastDisplayProgress;

    //现在存档的进度
    private int progress;

    //隐藏界面
    public CanvasGroup cgroup;

    //消除连点的标识
    private bool clickGo;

    /// <summary>
    /// The call order is required. Progress_Gears must be built by SubProgressHight before any
    /// height lookup, and LastDisplayProgress and progress must be read before GetAllGearHight
    /// picks the gears between them.
    /// </summary>
    public override void Start()
    {
        base.Start();
        
        // Sent with false here and with true in OnDestroy, so the ruby display is switched off
        // while this panel exists.
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.ActivityPanelShowRubyState, false);

        // The fade-in starts before the data check, so the panel becomes visible even when no
        // activity data is found.
        cgroup.DOFade(1, 0.5f);

        ItemData = CUtils.GetNecessaryData(ActivityEnum.Level);

        if (ItemData == null)
        {

            // With no Level activity data the panel stays visible but empty: no countdown, bar,
            // rows or rewards are set up.
            return;
        }


        //刷新当前档位文本
        selfNativeData = GetSelfNativeData();


        //获取长度进度条进度
        MaxGear = GetMaxGear();

        ShowTime();

        //拼接进度条长度
        SubProgressHight();

        //获取上一次显示的进度条
        LastDisplayProgress = selfNativeData.LastDisplayProgress;

        //获取进度条应该长度
        currentHight = GetProgressBarHight(LastDisplayProgress);

        //获取存档中存储过的进度
        progress = selfNativeData.progress;

        // 获取所有大于档位的进度条
        gearTargetList = GetAllGearHight();

        //填充奖励物品
        SubGifts();

        //奖励物品
        RewardGifts();

        //奖励物品(阅读进度条完毕后,填充奖励物品)
        StartCoroutine(BuildPanel());

        //进度条动效
        IncressNestSelf();


    }



    /// <summary>
    /// 完成无动画无奖励,记录这个档位已经领过
    /// </summary>
    private void SubGifts()
    {

        // Every gear whose Finish flag is set ends up rewarded with no animation or dialog;
        // because Start runs this after GetAllGearHight, the gears queued for animation were
        // already flagged there.
        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            if (ItemData.GetActivitysProgress().GearDictionary[ItemData.gearItems[i].gearType].Finish == true)
            {
                if (ItemData.GetActivitysProgress().GearDictionary[ItemData.gearItems[i].gearType].rewarded == false)
                {
                    ItemData.GetActivitysProgress().GearDictionary[ItemData.gearItems[i].gearType].rewarded = true;
                }
            }
        }


        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
    }

    /// <summary>
    /// 从整体数据中搜索出所有需要播放的动画
    /// </summary>
    private List<ActivityItemGearData> GetAllGearHight()
    {
        // The range is exclusive below and inclusive above: with LastDisplayProgress 10 and
        // progress 30, gears 10, 20 and 30 yield only 20 and 30.
        float ProgressTemp = LastDisplayProgress;

        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            if (ItemData.gearItems[i].gear > ProgressTemp && ItemData.gearItems[i].gear <= progress)
            {
                // Adds to the existing gearTargetList rather than a new list, and the rewarded
                // flag is set and saved before any reward dialog is shown.
                gearTargetList.Add(ItemData.gearItems[i]);
                ItemData.SelfProgress.GearDictionary[ItemData.gearItems[i].gearType].rewarded = true;
            }
        }

        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();

        //重构排序
        gearTargetList = gearTargetList.OrderBy(x => x.gear).ToList();

        return gearTargetList;
    }

    /// <summary>
    /// 进度条动效
    /// </summary>
    private void IncressNestSelf()
    {
        // With nothing to pay out, the bar either grows to the saved progress or, when it is
        // already at or above that height, is set straight to it; the bar width stays fixed at 28.
        SetProgressTextMAX(progress);
        if (gearTargetList.Count == 0)
        {
            if (currentHight < GetProgressBarHight(progress))
            {

                StartCoroutine(IncreassToCurrentProgress(false));

            }
            else
            {
                float Realhight = GetProgressBarHight(progress);
                progressBar.rectTransform.sizeDelta = new Vector2(28, Realhight);
            }

        }
        else
        {
            StartCoroutine(IncressNestTarget());
        }



        // The new progress is recorded as displayed and saved at once, before the coroutines
        // finish, so reopening the panel does not replay this animation; the LastDisplayProgress
        // field keeps the old value for BuildPanel.
        selfNativeData.LastDisplayProgress = selfNativeData.progress;
        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();

    }

    /// <summary>
    /// 进度条动效
    /// </summary>
    private void IncressNestSelfAndClose()
    {
        // Used as the reward dialog's callback. While crossed gears remain it animates to the next
        // one, which opens another dialog; once the list is empty it finishes the bar and closes
        // the panel after one second.
        SetProgressTextMAX(progress);
        if (gearTargetList.Count == 0)
        {
            if (currentHight < GetProgressBarHight(progress))
            {

                StartCoroutine(IncreassToCurrentProgress(true));

            }
            else
            {
                float Realhight = GetProgressBarHight(progress);
                progressBar.rectTransform.sizeDelta = new Vector2(28, Realhight);

                ClosePanel(1);

            }

        }
        else
        {
            StartCoroutine(IncressNestTarget());
        }



        selfNativeData.LastDisplayProgress = selfNativeData.progress;
        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();

    }


    /// <summary>
    /// 进度条阅读下个目标，携程
    /// </summary>
    /// <returns></returns>
    IEnumerator IncressNestTarget()
    {

        float PrograssBarMaxHight;

        // Handles only the head of gearTargetList; the next gear is reached through the reward
        // dialog's callback, not by looping here.
        if (gearTargetList.Count != 0)
        {
            //获取要播放文字的高度
            PrograssBarMaxHight = GetProgressBarHight(gearTargetList[0].gear);

            //设置文字的为当前档位
            SetProgressTextMAX(progress);
            //当前高度
            progressBar.rectTransform.sizeDelta = new Vector2(28, currentHight);

            // The check runs before each step, so the bar can overshoot by up to one
            // IncreaseDistance: from 100 towards 110 with a step of 4 it stops at 112.
            while (currentHight < PrograssBarMaxHight)
            {
                yield return new WaitForSeconds(IncreaseDistanceTime);
                currentHight += IncreaseDistance;
                progressBar.rectTransform.sizeDelta = new Vector2(28, currentHight);
            }
            yield return new WaitForEndOfFrame();

            //刷新界面上按钮的状态
            FlushButtonStates(gearTargetList[0].gear);
            //删除已经阅读完成的动画
            TalvoZa.Log.Info("读完一个进度", null);

            //奖励物品储存
            ShowGiftDialog(gearTargetList[0]);

            // Removing the head here is what makes the dialog's callback move on to the following
            // gear.
            gearTargetList.RemoveAt(0);
           
            

       
        }


    }

    /// <summary>
    /// Each row decides its own state from the gear just reached; rows exist only once BuildPanel
    /// has created them.
    /// </summary>
    private void FlushButtonStates(int gear)
    {
        for (int i = 0; i < CoinPanelContentList.Count; i++)
        {
            CoinPanelContentList[i].ChangeButtonState(gear);
        }
    }

    /// <summary>
    /// 进度条到达当前应有高度
    /// </summary>
    /// <returns></returns>
    IEnumerator IncreassToCurrentProgress(bool close)
    {

        float PrograssBarMaxHight;


        //获取高度
        PrograssBarMaxHight = GetProgressBarHight(progress);

        //设置文字的为当前档位
        SetProgressTextMAX(progress);
        //当前高度
        progressBar.rectTransform.sizeDelta = new Vector2(28, currentHight);

        while (currentHight < PrograssBarMaxHight)
        {
            yield return new WaitForSeconds(IncreaseDistanceTime);
            currentHight += IncreaseDistance;
            progressBar.rectTransform.sizeDelta = new Vector2(28, currentHight);
        }

        yield return new WaitForEndOfFrame();

        if (close)
            ClosePanel(1);

    }

    /// <summary>
    /// 关闭这个面板
    /// </summary>
    private void ClosePanel(float delay)
    {
        // The fade starts after delay seconds and lasts 0.5 s; only when it completes is the
        // canvas panel closed and the close sound played.
        GetComponent<Animator>().SetTrigger("hide");
        cgroup.DOFade(0, 0.5f).OnComplete(() =>
        {
            MapActivityCanvas.ClosePanel();
            Sound.instance.Play(Sound.Others.PanelClose);

        }).SetDelay(delay);
    }

    void OnDestroy()
    {
        if (button)
        {
            // Passes false for the same callback that ShowTime registered with true; the check
            // skips this when the button object no longer exists.
            button.AddAction(ActivityEnum.Level, GetTime, false);
        }
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.ActivityPanelShowRubyState, true);
    }

    /// <summary>
    /// 显示时间
    /// </summary>
    void ShowTime()
    {
        //找到时间界面对象
        button = GameObject.FindObjectOfType<MapSlideButton>();
        if (button)
        {
            button.AddAction(ActivityEnum.Level, GetTime, true);
        }
    }

    void GetTime(string time)
    {
        activityTime.text = time;
    }

    /// <summary>
    /// 构建奖励界面
    /// </summary>
    private IEnumerator BuildPanel()
    {
        yield return null;

        GameObject obj = null;   //瞬时对象承载

        // Rows are created highest gear first.
        var ItemDataTemp = ItemData.gearItems.OrderByDescending(x => x.gear).ToList();

        for (int i = 0; i < ItemDataTemp.Count; i++)
        {
            obj = Instantiate(ActivityItmes);
            // Yielding the new object makes Unity resume on the next frame, so one row is built
            // per frame.
            yield return obj;
            obj.transform.SetParent(ActivityItmes_content, false);
            LevelPanelContent content = obj.GetComponent<LevelPanelContent>();

            CoinPanelContentList.Add(content);

            // The last argument is true for gears above the progress shown when the panel opened,
            // read from the field, which IncressNestSelf does not change.
            content.SetNecessaryElement(this, ItemDataTemp[i], ItemData.GetActivitysProgress().GearDictionary, LastDisplayProgress < ItemDataTemp[i].gear);
        }


    }
    /// <summary>
    /// 描述说明
    /// </summary>

    public void ClickDes()
    {
        // The rule dialog is stacked over this panel rather than replacing it.
        DialogController.instance.ShowDialog(DialogType.ActivityHelpDialog, DialogShow.STACK, new DialogData(ItemData.activeRuleTittle, ItemData.activeRule));
    }


    /// <summary>
    /// 进度条动效
    /// </summary>
    /// <returns></returns>
    private IEnumerator IncreaseProgeress()
    {

        //获取线性分段数据
        float number = GetProgressBarHight(LastDisplayProgress);

        //要动画的高度
        float TargetNumber = GetProgressBarHight(selfNativeData.progress);

        currentProgressText.text = selfNativeData.progress + "";

        List<ActivityItemGearData> GetGifts = GetGiftsList(LastDisplayProgress, selfNativeData.progress);

        progressBar.rectTransform.sizeDelta = new Vector2(28, number);



        // Unlike the other animations, this one writes the raw progress number and steps by a
        // fixed 2 units every 0.05 s.
        while (number < TargetNumber)
        {
            yield return new WaitForSeconds(0.05f);

            number += 2;
            progressBar.rectTransform.sizeDelta = new Vector2(28, number);
        }

        yield return new WaitForEndOfFrame();

        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
    }

    /// <summary>
    /// 拼接档位进度条动效长度
    /// </summary>
    void SubProgressHight()
    {
        //因为有最开始的进度条
        Progress_Gears.Add(0);

        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            Progress_Gears.Add(ItemData.gearItems[i].gear);
        }
        // Sorting keeps segments ascending even when gearItems is unordered; GetAreaNum depends on
        // this order.
        Progress_Gears.Sort();

        // Fewer than 7 entries means fewer than six gears; this is only logged, and heights still
        // come from the first slots of progressbarGear.
        if (Progress_Gears.Count < 7)
        {
            TalvoZa.Log.Error("活动长度小于7", null);
        }

        //大于ActivityPanel表格最大数字1
        Progress_Gears.Add(Progress_Gears[Progress_Gears.Count - 1] + 1);
    }


    /// <summary>
    /// 获取本身数据
    /// </summary>
    /// <returns></returns>
    ActivityItemNativeData GetSelfNativeData()
    {
        // Uses >= so that, among equal highest gears, the later entry wins; the panel's saved
        // progress lives on that top gear's record.
        int maxEten = 0;
        int gearType = 0;
        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            if (ItemData.gearItems[i].gear >= maxEten)
            {
                maxEten = ItemData.gearItems[i].gear;
                gearType = ItemData.gearItems[i].gearType;
            }

        }

        if (ItemData.GetActivitysProgress().GearDictionary.ContainsKey(gearType) == false)
        {
            TalvoZa.Log.Info("本地存档不存在这个档位", null);
            // A fresh record is returned when the top gear has no saved entry; it is not added to
            // GearDictionary.
            return new ActivityItemNativeData();
        }
        else
        {
            return ItemData.GetActivitysProgress().GearDictionary[gearType];
        }
    }

    /// <summary>
    /// 获取最大档位
    /// </summary>
    /// <returns></returns>
    int GetMaxGear()
    {
        // Starts at 0, so an empty gear list gives 0, and SetProgressTextMAX then shows Max for
        // any non-negative progress.
        int maxEten = 0;

        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            if (ItemData.gearItems[i].gear >= maxEten)
            {
                maxEten = ItemData.gearItems[i].gear;
            }
        }

        return maxEten;
    }

    /// <summary>
    /// 根据进度获取应该显示的进度条长度
    /// </summary>
    /// <param name="progress"></param>
    float GetProgressBarHight(int progress)
    {
        //判断在哪个区间
        int[] num = GetAreaNum(progress);

        //真实线性图长度
        int h1 = progressbarGear[Mathf.Min(num[0], progressbarGear.Length - 1)];
        // Both indices come from GetAreaNum and stay below Progress_Gears.Count; with more than
        // six gears, the upper slots share the last height in progressbarGear.
        int h2 = progressbarGear[Mathf.Min(num[1], progressbarGear.Length - 1)];
        // Example for gears 10 to 60, where Progress_Gears is 0,10,20,30,40,50,60,61. Progress 15
        // falls in slots 1 and 2, so h1 is 40, h2 is 180, day1 is 10 and day2 is 20. The height is
        // 5 / 10 * 140 + 40 = 110.
        int LenghtH = h2 - h1;

        //真实线性图档位长度
        int day1 = Progress_Gears[num[0]];
        int day2 = Progress_Gears[num[1]];
        float LenghtDay = day2 - day1;

        float ProgressStart = progress;
        float progressR = ProgressStart - day1;
        // Both indices are equal only at or beyond the appended sentinel, such as progress 61 or
        // more in the example, which returns 740 directly; progress 60 gives 0 / 1 * 10 + 730 =
        // 730.
        if (num[0] == num[1])
        {
            //最后一段
            return h1;
        }
        else
        {
            //返回段内高度
            return progressR / LenghtDay * LenghtH + h1;
        }
    }


    /// <summary>
    /// 根据真实进度计算属于哪个区间
    /// </summary>
    /// <param name="progress"></param>
    /// <returns></returns>
    int[] GetAreaNum(int progress)
    {
        // num[0] ends at the last index whose value does not exceed progress, the highest such
        // slot since Progress_Gears is sorted; a progress below the first value leaves the default
        // pair 0 and 1.
        int[] num = new int[2] { 0, 1 };


        //拆分数据(不会用到Progress_Gears的第一个与最后一个的值)
        for (int i = 0; i < Progress_Gears.Count; i++)
        {
            if (progress >= Progress_Gears[i])
            {
                num[0] = i;
            }
        }

        // Only the final slot has no successor, so both indices point to it there.
        if (num[0] >= Progress_Gears.Count - 1)
        {
            //最后一段
            num[1] = num[0];

        }
        else
        {
            num[1] = num[0] + 1;

        }

        return num;
    }

    /// <summary>
    /// 获取动画长度
    /// </summary>
    /// <returns></returns>
    List<ActivityItemGearData> GetGiftsList(int lastProgress, int currentProgress)
    {
        // Same range rule as GetAllGearHight, exclusive below and inclusive above, but without
        // flagging or saving anything.
        List<ActivityItemGearData> GetGifts = new List<ActivityItemGearData>();
        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            if (ItemData.gearItems[i].gear > lastProgress && ItemData.gearItems[i].gear <= currentProgress)
            {
                GetGifts.Add(ItemData.gearItems[i]);
            }
        }

        return GetGifts;
    }


    /// <summary>
    /// 显示奖励面板
    /// </summary>
    /// <param name="GetGifts"></param>
    private void ShowGiftDialog(ActivityItemGearData GetGifts)
    {

        List<ActivityGiftData> ActivityGifts = new List<ActivityGiftData>();

        GameObject[] GiftObj = new GameObject[2];
        int[] GiftNum = new int[2];
        int[] GiftType = new int[2];

        GiftType[0] = GetGifts.gearReward1;
        GiftType[1] = GetGifts.gearReward2;

        // -1 marks an empty reward slot: its prefab stays null and its count 0, while the type
        // array still carries -1.
        if (GetGifts.gearReward1 != -1)
        {
            // An index past the end of ActivityGiftItmes leaves the prefab null but still sets the
            // count.
            if (this.ActivityGiftItmes.Length > GetGifts.gearReward1)
            {
                GiftObj[0] = this.ActivityGiftItmes[GetGifts.gearReward1];//1,2,3,4,5
            }
            GiftNum[0] = GetGifts.gearReward1Num;
        }

        if (GetGifts.gearReward2 != -1)
        {
            if (this.ActivityGiftItmes.Length > GetGifts.gearReward2)
            {
                GiftObj[1] = this.ActivityGiftItmes[GetGifts.gearReward2];
            }
            GiftNum[1] = GetGifts.gearReward2Num;
        }

        ActivityGifts.Add(new ActivityGiftData(GiftObj, GiftNum, GiftType));

        // IncressNestSelfAndClose is handed to the dialog as its callback, which is what carries
        // on to the next crossed gear.
        DialogController.instance.ShowDialog(DialogType.ActivityReward, DialogShow.STACK, new DialogData(
            ActivityGifts, "Complete " + GetGifts.gear + " Levels", IncressNestSelfAndClose));

        ReportDataManager.PlayerFinishActivity("Levels", GetGifts.gear + "");
    }

    /// <summary>
    /// 设置当前真正的档位
    /// </summary>
    public void SetProgressTextMAX(int progress)
    {
        // With MaxGear 60, progress 45 shows 45LV and progress 60 or more shows Max.
        if (progress >= MaxGear)
        {
            currentProgressText.text = "Max";
        }
        else
        {
            currentProgressText.text = "" + progress + "LV";
        }
    }

    #region 按钮
    public void Go()
    {
        Sound.instance.PlayButton();
        // The sound plays on every press, but the flag is never cleared in this class, so only the
        // first press loads the scene.
        if (clickGo)
            return;

        clickGo = true;
        if (AppFacade.Instance.GetDataManager().LevelData.HasPassAllLevel())
        {
            // When every level is passed, play starts from these fixed positions in the last world
            // instead of the unlocked position.
            AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = 17;
            AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = 4;
            AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = AppFacade.Instance.GetDataManager().WordData.WordInfo.worldCount - 1;
        }
        else
        {
            AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel;
            AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld;
            AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld;

        }
        AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.Classic;
        AppFacade.Instance.GetSceneLoadManager().LoadScene("PlayScene");
    }


    public void CloseThisPanel()
    {
        GetComponent<Animator>().SetTrigger("hide");
        Sound.instance.Play(Sound.Others.PanelClose);

        // Unlike ClosePanel, the sound plays immediately and the canvas panel closes on a fixed
        // 0.5 s timer without fading the CanvasGroup.
        Timer.Schedule(this, 0.5f, () =>
        {
            MapActivityCanvas.ClosePanel();
        });
    }
    #endregion
}
