/*
 * Shows the Combo activity panel: on Start it fades in, loads the Combo data and, one frame later,
 * builds one row per gear family, where a family is every gear sharing the same last digit of
 * gearType. Once the rows exist, SubGifts marks each finished but unrewarded gear as rewarded,
 * saves, grants its rewards and queues it in activityItemGearDatas. Each IncreaseAndGiveGifts call
 * resets the rows, offers them the queue's head gear, scrolls the row container when a row reports
 * it moved, and dequeues that gear. A countdown callback and an ActivityPanelShow listener are
 * registered on open and removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TalvoZa;
using Facebook.Unity;
using DG.Tweening;

public class CombPanel : ActivityPanel
{
    public GameObject effects;
    private ActivityItemData ItemData;
    public GameObject[] Comb_imageItem;
    public GameObject[] Gift_Item;
    public GameObject Comb_imageItem_content;
    public Transform CombPanelContent;//图标的放置内容的父物体
    public Text activityTime;
    private int giftDialogShowTimes;
    private MapSlideButton button;
    public List<ActivityGiftData> giftList = new List<ActivityGiftData>();
    /// <summary>
    /// Rows in creation order, sorted by descending gearType % 10; the index DoMoveBottom receives
    /// is a position in this list.
    /// </summary>
    List<CombPanelContent> CoinPanelContentList = new List<CombPanelContent>();
    /// <summary>
    /// Gears rewarded during SubGifts, consumed front-first: each IncreaseAndGiveGifts call handles
    /// index 0 and removes it.
    /// </summary>
    List<ActivityItemGearData> activityItemGearDatas = new List<ActivityItemGearData>();
    public Transform ContentTransform;
    public CanvasGroup cgroup;

    public override void Start()
    {
        base.Start();
        EventUtil.EventDispatcher.AddEventListener<bool>(GlobalEvents.ActivityPanelShow, EffectShow);
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.ActivityPanelShowRubyState, false);
        cgroup.DOFade(1, 0.5f);
        ResetIphonexView();
        ItemData = CUtils.GetNecessaryData(ActivityEnum.Combo);

        // Without Combo data no rows are built and no countdown is registered.
        if (ItemData == null)
            return;
        StartCoroutine(BuildPanelElement());
        ShowTime();
    }


    void EffectShow(bool show)
    {
        effects.SetActive(show);
    }

    void OnDestroy()
    {
        // Passing false removes the countdown callback that ShowTime registered with true.
        if (button)
            button.AddAction(ActivityEnum.Combo, GetTime, false);

        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.ActivityPanelShowRubyState, true);
        EventUtil.EventDispatcher.RemoveEventListener<bool>(GlobalEvents.ActivityPanelShow, EffectShow);
    }

    //点击规则
    public void ClickDes()
    {
        Log.Info("===>" + ItemData.activeRule);
        DialogController.instance.ShowDialog(global::DialogType.ActivityHelpDialog, DialogShow.STACK, new DialogData(ItemData.activeRuleTittle, ItemData.activeRule));
    }

    void ShowTime()
    {
        button = FindObjectOfType<MapSlideButton>();
        if (button)
        {
            button.AddAction(ActivityEnum.Combo, GetTime, true);
        }
    }

    void GetTime(string time)
    {
        activityTime.text = time;
    }

    public void IncreaseAndGiveGifts()
    {
        // Rows are reset before every increase pass, whether or not a gear is queued.
        for (int i = 0; i < CoinPanelContentList.Count; i++)
        {
            CoinPanelContentList[i].SetResetState();
        }
        // Empty queue: each row runs its increase with no gear argument.
        if (activityItemGearDatas.Count == 0)
        {
            for (int i = 0; i < CoinPanelContentList.Count; i++)
            {
                if (CoinPanelContentList[i].gameObject)
                {
                    CoinPanelContentList[i].IncreaseAndShowDialog();
                }
            }
        }
        else
        {
            //当活动打开时，有新的奖励解锁
            for (int i = 0; i < CoinPanelContentList.Count; i++)
            {
                if (CoinPanelContentList[i].gameObject)
                {
                    // Every row is offered the head gear's type; a row that returns true starts a
                    // scroll tween for its own index.
                    bool isMove = CoinPanelContentList[i].IncreaseAndShowDialog(activityItemGearDatas[0].gearType);
                    if (isMove)
                    {
                        StartCoroutine(DoMoveBottom(i));
                    }
                }
            }
            // Dequeues the handled gear; this branch runs only when the queue is non-empty, so
            // index 0 exists.
            activityItemGearDatas.RemoveAt(0);
        }
    }
    /// <summary>
    /// Maps row pairs to fixed local Y targets over 0.5 s: index 0–1 goes to 465, 2–3 to 760, 4–5
    /// to 1000; index 6 or above leaves the container in place. The tween runs on its own after the
    /// one yielded frame.
    /// </summary>
    IEnumerator DoMoveBottom(int id)
    {
        if (id == 0 || id == 1)
        {
            CombPanelContent.DOLocalMoveY(465, 0.5f);
        }
        else if (id == 2 || id == 3)
        {
            CombPanelContent.DOLocalMoveY(760, 0.5f);
        }
        else if (id == 4 || id == 5)
        {
            CombPanelContent.DOLocalMoveY(1000, 0.5f);
        }
        yield return null;
    }
    private IEnumerator DoMoveScrowView(int itemID)
    {
        if (itemID < 2)
        {
            ContentTransform.DOMoveY(0, 0);
        }
        yield return new WaitForSeconds(0.1f);
    }


    /// <summary>
    /// Same passes as IncreaseAndGiveGifts, but the panel closes only when the queue was already
    /// empty; with a queued gear it just consumes that gear.
    /// </summary>
    public void IncreaseAndGiveGiftsAndClose()
    {
        for (int i = 0; i < CoinPanelContentList.Count; i++)
        {
            CoinPanelContentList[i].SetResetState();
        }
        if (activityItemGearDatas.Count == 0)
        {
            for (int i = 0; i < CoinPanelContentList.Count; i++)
            {
                if (CoinPanelContentList[i].gameObject)
                {
                    CoinPanelContentList[i].IncreaseAndShowDialog();
                }
            }
            StartCoroutine(ClosePanel());
        }
        else
        {
            //当活动打开时，有新的奖励解锁
            for (int i = 0; i < CoinPanelContentList.Count; i++)
            {
                if (CoinPanelContentList[i].gameObject)
                {
                    bool isMove = CoinPanelContentList[i].IncreaseAndShowDialog(activityItemGearDatas[0].gearType);
                    if (isMove)
                    {
                        StartCoroutine(DoMoveBottom(i));
                    }
                }
            }
            activityItemGearDatas.RemoveAt(0);
        }
    }
    IEnumerator ClosePanel()
    {
        GetComponent<Animator>().SetTrigger("hide");
        yield return new WaitForSeconds(1);
        MapActivityCanvas.ClosePanel();
    }
    IEnumerator BuildPanelElement()
    {
        yield return null;
        GameObject obj = null;
        List<ActivityItemGearData> itemGearDatas = GetNeedBuildElement();
        // Rows are ordered by family digit, highest first: families 1, 2 and 3 produce rows for 3,
        // 2, 1 in that order.
        itemGearDatas = itemGearDatas.OrderByDescending(x => x.gearType % 10).ToList();
        for (int i = 0; i < itemGearDatas.Count; i++)
        {
            obj = Instantiate(Comb_imageItem_content);
            yield return null;
            obj.transform.SetParent(CombPanelContent, false);
            CombPanelContent contents = obj.GetComponent<CombPanelContent>();
            CoinPanelContentList.Add(contents);
            // Each row gets this panel, its chosen gear and the shared progress dictionary that
            // SubGifts later updates.
            contents.SetNecessaryElement(this, itemGearDatas[i], ItemData.GetActivitysProgress().GearDictionary);
        }

        for (int i = 0; i < CoinPanelContentList.Count; i++)
        {
            CoinPanelContentList[i].SetResetState();
        }
        yield return new WaitForEndOfFrame();
        SubGifts();
    }
    void SubGifts()
    {
        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            ActivityItemNativeData data = ItemData.GetActivitysProgress().GearDictionary[ItemData.gearItems[i].gearType];
            // Finished but unrewarded gears are flagged and queued once; the flag keeps them out
            // of later SubGifts runs.
            if (data.Finish && !data.rewarded)
            {
                data.rewarded = true;
                activityItemGearDatas.Add(ItemData.gearItems[i]);
            }
            data.LastDisplayProgress = data.progress;
        }
        // Saving happens after the rewarded flags are set and before RewardGifts grants the items.
        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
        RewardGifts();
        IncreaseAndGiveGifts();
    }

    private void RewardGifts()
    {
        for (int i = 0; i < activityItemGearDatas.Count; i++)
        {
            // -1 marks an empty reward slot; each gear grants up to two rewards.
            if (activityItemGearDatas[i].gearReward1 != -1)
                CUtils.ActivitysRewardGifts(activityItemGearDatas[i].gearReward1, activityItemGearDatas[i].gearReward1Num);
            if (activityItemGearDatas[i].gearReward2 != -1)
                CUtils.ActivitysRewardGifts(activityItemGearDatas[i].gearReward2, activityItemGearDatas[i].gearReward2Num);
        }
    }

    /// <summary>
    /// Collects one gear per family whose base type is below 10, in gearItems order.
    /// </summary>
    List<ActivityItemGearData> GetNeedBuildElement()
    {
        List<ActivityItemGearData> itemGearDatas = new List<ActivityItemGearData>();
        for (int i = 0; i < ItemData.gearItems.Count; i++)
        {
            if (ItemData.gearItems[i].gearType < 10)
            {
                ActivityItemGearData needData = FindBrotherItem(ItemData.gearItems[i].gearType);
                if (needData != null)
                {
                    itemGearDatas.Add(needData);
                }
            }

        }
        return itemGearDatas;
    }
    /// <summary>
    /// Returns the lowest-typed unrewarded gear whose gearType % 10 equals the given digit, or the
    /// highest-typed one when all are rewarded: for 2 with gears 2, 12, 22 and only 2 rewarded it
    /// returns 12; with all rewarded, 22.
    /// </summary>
    ActivityItemGearData FindBrotherItem(int gearType)
    {
        List<ActivityItemGearData> list = ItemData.gearItems.FindAll(x => x.gearType % 10 == gearType).ToList();
        list = list.OrderBy(x => x.gearType).ToList();
        for (int i = 0; i < list.Count; i++)
        {
            if (ItemData.GetActivitysProgress().GearDictionary[list[i].gearType].rewarded == false)
                return list[i];
        }
        if (list.Count > 0)
        {
            return list[list.Count - 1];
        }
        return null;
    }
    public void CloseButton(float delay)
    {
        GetComponent<Animator>().SetTrigger("hide");
        Sound.instance.Play(Sound.Others.PanelClose, 1);
        // The fade starts after delay seconds and the panel closes when the fade completes.
        cgroup.DOFade(0, 0.5f).SetDelay(delay).OnComplete(() => {
            MapActivityCanvas.ClosePanel();
        });
    }

    public void CloseThisPanel()
    {
        GetComponent<Animator>().SetTrigger("hide");
        Sound.instance.Play(Sound.Others.PanelClose, 1);
        Timer.Schedule(this, 0.5f, () => { MapActivityCanvas.ClosePanel(); });
    }
}
