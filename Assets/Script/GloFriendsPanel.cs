/*
 * Shows the global weekly score leaderboard. On Start it either replays the raw JSON cached on the
 * parent GlobalRankPanel, when that string is longer than 30 characters, or requests it over HTTP;
 * both paths end in GetListCallBack. That callback deserializes the reply into the shared
 * RankData.ScoreRankData and drops null entries. It then works out the player's rank from their
 * position in gloInfoList and drives the recycling list, the player's pinned card, last week's
 * leaders and a per-second season countdown. A failed request, a reply of 23 characters or fewer,
 * or a JsonException all end in the same network toast.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class GloFriendsPanel : MonoBehaviour
{

    /// <summary>
    /// Recycling list sized to the gloInfoList count; its two callbacks, assigned in CreatPanel,
    /// fill each row.
    /// </summary>
    [SerializeField]
    UIWarpContent warpContent = null;

    /// <summary>
    /// Card pinned for the player's own entry; SetSelfState deactivates it when the player is not
    /// listed, and its CanvasGroup fades it by rank.
    /// </summary>
    [SerializeField]
    RankGloInfoCard selfGameObject = null;

    /// <summary>
    /// Slots for last week's leaders, filled in order by SetNO123Info.
    /// </summary>
    [SerializeField]
    PreviewItem[] previewItems = null;

    /// <summary>
    /// Only its parent object is used, as the template that ClickMoreInfo clones.
    /// </summary>
    [SerializeField]
    PreViewPanel PreViewPanel = null;

    /// <summary>
    /// Each slot holds one reward icon as its first child, rebuilt by SetPreviewRewards.
    /// </summary>
    [SerializeField]
    Transform[] rewardGifts = null;

    [SerializeField]
    GameObject PreViewRewardPanel = null;

    [SerializeField]
    Text LastTime = null;

    [SerializeField]
    GameObject Loading = null;

    [SerializeField]
    Text myRankText = null;


    /// <summary>
    /// Null-free copy of gloInfoList, used only to locate the player's index.
    /// </summary>
    List<GloInfoCardModel> tempInfoList;


    /// <summary>
    /// Zero-based list index of the player when they are listed; otherwise it keeps the server's
    /// myRanking. CreatSelf displays it plus one.
    /// </summary>
    int selfRanking;

    /// <summary>
    /// Owner whose tempRankInfo keeps the last parsed reply, so a newly created panel can skip the
    /// request.
    /// </summary>
    private GlobalRankPanel parentRankPanel;


    /// <summary>
    /// Animator of the reward preview dialog, driven by its "show" and "hide" triggers.
    /// </summary>
    public Animator DialogAnimators;


    /// <summary>
    /// Hidden while the show animation plays and re-enabled 0.4 seconds later.
    /// </summary>
    [SerializeField]
    private Transform PreViewRewardScrowView;

    void Start()
    {

        //判断展示上次一数据还是新的数据
        timeNow = System.DateTime.Now;


        // GetComponent returns null if the parent is not a GlobalRankPanel; the cache is then
        // skipped and the request always runs.
        parentRankPanel = this.transform.parent.GetComponent<GlobalRankPanel>();

        // A cached reply longer than 30 characters is treated as usable and replayed without a
        // network call. Empty or shorter values fall through to a fresh request.
        if (parentRankPanel && !string.IsNullOrEmpty(parentRankPanel.tempRankInfo) && parentRankPanel.tempRankInfo.Length > 30)
        {
            GetListCallBack(parentRankPanel.tempRankInfo);
            return;
        }

        //网络请求数据中
        Loading.SetActive(true);

        //网络请求列表;
        string url = $"http://scores.example/words/score/getListV2?deviceId={AppFacade.Instance.GetDataManager().RankData.IdfaID}";
        // Non-release builds query the sandbox host instead; both URLs pass the player's device
        // id.
        if (!ConsoleManager._instacne.AppIsRelease)
        {
            url = $"http://scores-sandbox.example/words/score/getListV2?deviceId={AppFacade.Instance.GetDataManager().RankData.IdfaID}";
        }
        TalvoZa.Log.Info("链接:" + url);
        // Both callbacks route back into this component; the trailing 10 is the timeout argument
        // of the download manager.
        AppFacade.Instance.GetDownloadManager().GetStringWithTimeOut(
           url, delegate (string text, Dictionary<string, string> responseHeaders)
           {
               GetListCallBack(text);
           }, delegate (string error)
           {
               GetListCallBackError();
           }, 10
           );
    }

    //网络请求列表
    void GetListCallBack(string infoList)
    {

        // Replies of 23 characters or fewer are treated as errors and never parsed.
        if (infoList.Length > 23)
        {
            TalvoZa.Log.Info("===>" + infoList);


            //新版本的数据接口
            try
            {
                // Overwrites the shared RankData.ScoreRankData, so every later step here reads
                // this reply rather than any earlier one.
                AppFacade.Instance.GetDataManager().RankData.ScoreRankData = Newtonsoft.Json.JsonConvert.DeserializeObject<ScoreRankData>(infoList);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                if (Loading) Loading.SetActive(false);
                GetListCallBackError();
                return;
            }

            if (parentRankPanel)
            {
                // Only a reply that parsed is cached, so the next panel the parent creates can
                // replay it from Start.
                parentRankPanel.tempRankInfo = infoList;
            }
            // Replaces the local clock reading taken in Start with the server time, so the
            // countdown starts from server time.
            timeNow = CUtils.UnixToDateTime(AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.time + "");
            AppFacade.Instance.GetDataManager().RankData.NeedGetRewards();


            // DeleteUnUseful must run before CheckSelfRank. CheckSelfRank rewrites myRanking from
            // the player's list position, and that value is read into selfRanking two lines below.
            SetSelfState();
            DeleteUnUseful();
            CheckSelfRank();
            tempInfoList = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList;
            selfRanking = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.myRanking;


            tempInfoList = tempInfoList.FindAll(x => x != null);
            tempInfoList.OrderBy(x => x.score);
            // If the player is missing, the filtered copy goes to RankData.GetcurrentWeekList. If
            // present, selfRanking becomes their zero-based index: for example, the third entry
            // gives 2, which CreatSelf shows as 3.
            GloInfoCardModel self = tempInfoList.Find(x => x.deviceId == AppFacade.Instance.GetDataManager().RankData.IdfaID);
            if (self == null)
            {
                AppFacade.Instance.GetDataManager().RankData.GetcurrentWeekList(tempInfoList);
            }
            else
            {
                selfRanking = tempInfoList.FindIndex(x => x.deviceId == AppFacade.Instance.GetDataManager().RankData.IdfaID);
            }

            selfCanvasGroup = selfGameObject.GetComponent<CanvasGroup>();
            //当前本周排行信息不做界面显示
            if (AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.myRanking != 0 && AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.myRanking > 4)
            {
                selfCanvasGroup.blocksRaycasts = true;
                selfCanvasGroup.interactable = true;
                selfCanvasGroup.alpha = 1;
            }
            else
            {
                selfCanvasGroup.alpha = 0;
                selfCanvasGroup.interactable = false;
                selfCanvasGroup.blocksRaycasts = false;
            }


            if (Loading) Loading.SetActive(false);


            CreatPanel();
            SetNO123Info(AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.lastWeekgloInfoList);
            // Started on every successful reply; the loop has no exit and runs until the component
            // is disabled or destroyed.
            StartCoroutine(SubTime());


            //设置自己的页面信息
            string rank = "1000+";
            // A myRanking of 0 is shown as "1000+": 0 gives "My Rank: 1000+", while 12 gives "My
            // Rank: 12".
            if (AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.myRanking != 0)
            {
                rank = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.myRanking.ToString();
            }
            myRankText.text = "My Rank: " + rank;
        }
        else
        {
            GetListCallBackError();
        }


    }

    /// <summary>
    /// Adds the player through RankData.InsertSelf only when their device id is not already in
    /// gloInfoList.
    /// </summary>
    void InsertSelf()
    {
        GloInfoCardModel self = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList.Find(x => x.deviceId == AppFacade.Instance.GetDataManager().RankData.IdfaID);
        if (self == null)
        {
            AppFacade.Instance.GetDataManager().RankData.InsertSelf(AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList);
        }
    }

    /// <summary>
    /// 设置自己的信息状态
    /// </summary>
    void SetSelfState()
    {
        // Only hides the own card; the CanvasGroup settings applied later do not reactivate its
        // GameObject.
        GloInfoCardModel self = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList.Find(x => x.deviceId == AppFacade.Instance.GetDataManager().RankData.IdfaID);
        if (self == null)
        {
            if (selfGameObject) selfGameObject.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 删除不可用信息
    /// </summary>
    void DeleteUnUseful()
    {
        // Replaces both lists with null-free copies, so later lookups can read fields of each
        // entry.
        AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList.FindAll(x => x != null);
        AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.lastWeekgloInfoList = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.lastWeekgloInfoList.FindAll(x => x != null);
    }
    void DeleteSelfDate()
    {
        // Removes the first entry with the player's device id; if none matches, Find yields null
        // and Remove does nothing for a list without nulls.
        AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList.Remove(AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList.Find(x => x.deviceId == AppFacade.Instance.GetDataManager().RankData.IdfaID));
    }
    void CheckSelfRank()
    {
        GloInfoCardModel self = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList.Find(x => x.deviceId == AppFacade.Instance.GetDataManager().RankData.IdfaID);
        if (self != null)
        {
            // Converts the zero-based index to a one-based rank, so the first entry becomes 1.
            // When the player is absent, myRanking keeps the server value.
            int rank = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList.FindIndex(x => x.deviceId == AppFacade.Instance.GetDataManager().RankData.IdfaID);
            AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.myRanking = (rank + 1);
        }

    }

    void GetListCallBackError()
    {
        Toast.instance.ShowMessage("No network connection detected,\n try again later.", 3f, ToastPositionEnum.low, 38);
    }


    //生成列表
    void CreatPanel()
    {
        // The callbacks must be set before Init, because Init sizes the list and may start
        // creating rows.
        warpContent.onInitializeItem = onInitializeItem;
        warpContent.onItemChange = onItemChange;
        warpContent.Init(AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList.Count);
        CreatSelf();
    }


    //生成自己的位置
    void CreatSelf()
    {
        GloInfoCardModel self = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList.Find(x => x.deviceId == AppFacade.Instance.GetDataManager().RankData.IdfaID);
        // self is null when the player is not listed; in that case SetSelfState has already
        // deactivated this card.
        selfGameObject.Init(self, selfGameObject, selfRanking + 1);

    }


    //倒计时剩余赛季时间

    System.DateTime timeNow;

    /// <summary>
    /// The remaining time, week end minus server time, is computed once. After that it only loses
    /// one second per tick and is never re-read from a clock.
    /// </summary>
    IEnumerator SubTime()
    {
        System.DateTime dayofWeek = GetDayofWeek();
        System.TimeSpan chaTime = dayofWeek - timeNow;




        System.TimeSpan delataTime = new System.TimeSpan(0, 0, 0, 1);
        string times = string.Empty;
        while (true)
        {
            // The first pass already subtracts a second, so the text starts one second below the
            // computed difference.
            chaTime = chaTime.Subtract(delataTime);
            times = CUtils.GetFormatTime(chaTime);



            LastTime.text = times;
            yield return new WaitForSeconds(1);
        }
    }


    /// <summary>
    /// Row ranks are dataIndex + 1, so index 0 shows rank 1. Index 1000 alone is given selfRanking
    /// instead.
    /// </summary>
    void onInitializeItem(GameObject go, int dataIndex)
    {

        RankGloInfoCard card = go.GetComponent<RankGloInfoCard>();
        if (dataIndex == 1000)
        {
            if (card)
            {
                card.Init(AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList[dataIndex], selfGameObject, selfRanking);
            }
        }
        else
        {
            if (card)
            {
                card.Init(AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.gloInfoList[dataIndex], selfGameObject, dataIndex + 1);
            }
        }




    }

    /// <summary>
    /// Recycled rows are refreshed through ReInit; the data index is not passed on.
    /// </summary>
    void onItemChange(GameObject go, int dataIndex)
    {
        RankGloInfoCard card = go.GetComponent<RankGloInfoCard>();
        if (card)
        {
            card.ReInit();
        }
    }

    /// <summary>
    /// 设置上期前三名信息
    /// </summary>
    /// <param name="PreviewlistItem"></param>
    void SetNO123Info(List<GloInfoCardModel> PreviewlistItem)
    {
        // Fills slots in order. A slot beyond the list count keeps its previous contents: with two
        // entries, the third slot is left untouched.
        for (int i = 0; i < previewItems.Length; i++)
        {
            if (PreviewlistItem.Count > i)
            {
                previewItems[i].GetComponent<PreviewItem>().Init(PreviewlistItem[i], i + 1);
            }
        }
    }

    /// <summary>
    /// 点击查看详情
    /// </summary>
    public void ClickMoreInfo()
    {
        // Clones the template's parent so the template itself stays intact; the clone's first
        // child must carry PreViewPanel.
        GameObject go = Instantiate(PreViewPanel.transform.parent.gameObject);
        go.transform.GetChild(0).GetComponent<PreViewPanel>().InitSelf(AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.lastWeekgloInfoList);
        go.transform.SetParent(this.transform, false);
        go.SetActive(true);


        Sound.instance.PlayButton();
    }

    /// <summary>
    /// 预览排名奖励
    /// </summary>
    public void ClickPreViewRewards()
    {
        // The scroll view stays hidden during the 0.4 second show animation until the timer
        // re-enables it.
        PreViewRewardScrowView.gameObject.SetActive(false);
        PreViewRewardPanel.SetActive(true);

        DialogAnimators.SetTrigger("show");
        SetPreviewRewards();
        Sound.instance.Play(Sound.Others.PanelShow);
        Timer.Schedule(this, 0.4f, () =>
        {
            PreViewRewardScrowView.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// 关闭预览排名奖励
    /// </summary>
    public void ClosePreviewReward()
    {
        // Deactivation waits 0.3 seconds so the hide animation can play first.
        DialogAnimators.SetTrigger("hide");
        Sound.instance.Play(Sound.Others.PanelClose);
        Timer.Schedule(this, 0.3f, () =>
        {
            PreViewRewardPanel.SetActive(false);
        });
    }
    /// <summary>
    /// 设置预览排名奖励
    /// </summary>
    void SetPreviewRewards()
    {
        // Each '|' part is a pair of integers joined by ':' for RewardUtils.GetRewardObj. For
        // example, "1:500|1:300" calls GetRewardObj(1, 500) for slot 0 and GetRewardObj(1, 300)
        // for slot 1.
        string[] rewards = AppFacade.Instance.GetDataManager().SourceData.RankRewardCoins.Split('|');

        int priceTotal = 0;
        for (int i = 0; i < rewardGifts.Length; i++)
        {
            // Every slot is cleared first, so slots beyond the configured rewards end empty.
            DeleteChild(rewardGifts[i]);
            if (rewards.Length > i)
            {
                string[] reward = rewards[i].Split(':');
                // int.Parse throws if either part is not numeric, which stops filling the
                // remaining slots.
                GameObject reward1 = RewardUtils.Instance.GetRewardObj(int.Parse(reward[0]), int.Parse(reward[1]));
                reward1.transform.SetParent(rewardGifts[i], false);
            }
        }
    }
    /// <summary>
    /// 删除选种的子物体
    /// </summary>
    /// <param name="child"></param>
    void DeleteChild(Transform child)
    {
        // Only the first child is removed, and Destroy takes effect at the end of the frame.
        if (child.childCount > 0)
        {
            Destroy(child.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// 获取每个星期天的23点59分59秒
    /// </summary>
    /// <returns></returns>
    System.DateTime GetDayofWeek()
    {
        // Adds 604800 seconds, seven days, to refersTime; a refersTime of 1000000 gives 1604800.
        System.DateTime dayofWeek = CUtils.UnixToDateTime((AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.refersTime + 604800).ToString());
        return dayofWeek;
    }

    /// <summary>
    /// Fetched from selfGameObject in GetListCallBack before the rank check uses it.
    /// </summary>
    CanvasGroup selfCanvasGroup;
}
