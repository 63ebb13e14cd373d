/*
 * Debug console dialog. On Start it gathers 31 player, ad, purchase, level and config values. It
 * pairs each value by index with a fixed label in strTitles and writes the result into ConfigText.
 * It then keeps AbloadProgressText updated every half second. Typed commands go through
 * ClickCommond, which uses SendMessage to call one of the private handler methods below by name,
 * with an optional single string argument. Most handlers parse that argument with int.Parse,
 * change data through AppFacade's data manager and then close the dialog through the Dialog base
 * class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using jaltavex.AssetBundlePacker;

public class ConsoleDialog : Dialog
{
    public Text commondText;
    public Text ConfigText;
    public Text AbloadProgressText;
    /// <summary>
    /// Labels shown in front of each value. Entry i is paired with strContentList[i] in Start, so
    /// Start must add one value per label, in the same order.
    /// </summary>
    private string[] strTitles = new string[]
    {
        "玩家标签:",
        "玩家点击购买次数:",
        "词库号:",
        "词库资源号:",
        "视频剩余次数:",
        "插屏总次数:",
        "appsflyer收到数据?:",
        "appsflyerID:",
        "appsflyerGroupID:",
        "用户总花费:",
        "用户随机分组id:",
        "初始化内购数量:",
        "已经购买过的内购id:",
        "是否有动态关卡:",
        "动态关卡最低持有金币LevelDifficultyAdjustCoins:",
        "动态关卡LevelDifficultyAdjustIndex:",
        "上一个动态关卡：",
        //17 新内购
        "新购买过的最大内购id:",
        "用户词库分层",
        "有没有困难关卡",
        "guidLevel:",
        "MapSceneGuidIsShowing:",
        "是否是自然量",
        "词库分组区间",
        "Email:",
        "是否是pad",
        "用户请求的version号",
        "当前模式",
        "本周得分",
        "配置文件情况：",
        "上传分数情况"
    };

    /// <summary>
    /// Values shown after each label, filled by Start; index i belongs to strTitles[i].
    /// </summary>
    public List<string> strContentList = new List<string>();

    protected override  void Start()
    {        
        // The base Start assigns the camera to the Canvas and localizes the multiLanguage texts
        // before the values are gathered.
        base.Start();
        // 视频剩余次数
        var VideoTimes = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.VideoMaxCount - AppFacade.Instance.GetDataManager().PlayerData.VideoShowTimes;
        var hasAppflyerData = AppFacade.Instance.GetDataManager().AdData.IsHasConversionData;
        var appsflyerID = AppFacade.Instance.GetDataManager().AdData.ChannelConversion;
        var appsflyerGroupID = AppFacade.Instance.GetDataManager().AdData.ChannelGroupId;
        var totalCost = AppFacade.Instance.GetDataManager().BusinessData.PlayerCostAllMoneyNums;
        // The coin threshold here and the index below default to 0 when LevelDifficultyConfig is
        // null, so the display shows 0 instead of throwing.
        var coin = 0;
        if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData.LevelDifficultyConfig != null)
        {
            coin = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.LevelDifficultyConfig.LevelDifficultyAdjustCoins;
        }

        var index = 0;
        if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData.LevelDifficultyConfig != null)
        {
            index = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.LevelDifficultyConfig.LevelDifficultyAdjustIndex;
        }
        // The first value joins the player tag, the hint multiplier and the normal hint cost into
        // one string under the first label.
        strContentList.Add("" + AppFacade.Instance.GetDataManager().BusinessData.PlayerTag + "hint倍率：" + AppFacade.Instance.GetDataManager().BusinessData.HintDouble + "NormalHint:" + AppFacade.Instance.GetDataManager().SkillData.NormalHintCost );
        strContentList.Add("" + AppFacade.Instance.GetDataManager().BusinessData.PlayerClickItemTimes);
        strContentList.Add("" + AppFacade.Instance.GetDataManager().WordData.WordInfo.wordVersion);
        strContentList.Add("" + MonoSingleton<AssetBundleManager>.Instance.Version);
        strContentList.Add("" + VideoTimes);
        strContentList.Add("" + AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.InterstitialMaxCount);
        strContentList.Add("" + hasAppflyerData);
        strContentList.Add("" + appsflyerID);
        strContentList.Add("" + appsflyerGroupID);
        strContentList.Add("" + totalCost);
        strContentList.Add("" + (AppFacade.Instance.GetDataManager().ShopData.GroupId));
        // 初始化内购数量
        strContentList.Add("" + (AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetAllIapItems().Count));
        // 获取已经内购买过的
        strContentList.Add("" + (JsonConvert.SerializeObject(AppFacade.Instance.GetDataManager().ShopData.PurchasedItems)));
        // 是否有动态关卡
        strContentList.Add("" + (AppFacade.Instance.GetDataManager().WordData.AttatchWordInfo != null));
        // 动态关卡最低持有金币LevelDifficultyAdjustCoins:
        strContentList.Add(coin.ToString());
        // 动态关卡LevelDifficultyAdjustIndex:
        strContentList.Add(index.ToString());
        // 获取上一个动态关卡号
        strContentList.Add("" + AppFacade.Instance.GetDataManager().LevelData.DynamicLevel);

        //新内购==============
        IapStore Shop = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        string groupId = AppFacade.Instance.GetDataManager().ShopData.GroupId;
        // Prefers the highest-priced purchased item. When there is none, it falls back to the
        // store's default limited offer for the player's group. When that is also null, a
        // placeholder is added so this label still gets a value.
        IapItem item = AppFacade.Instance.GetDataManager().GetMaxPriceIapItem();
        if (item == null) { 
            item = Shop.GetDefaultLimitedOfferIapItem(groupId);//没有买过东西的时候就拿默认的内购id
        }

        if (item == null) {
            strContentList.Add("无");
        }
        else
        {
            strContentList.Add(item.productId);//最大的内购id
        }

        //词库分层
        strContentList.Add(AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup);
        //有没有动态关卡
        strContentList.Add(AppFacade.Instance.GetDataManager().WordData.AttatchWordInfo != null ? "有" : "没有");
        //当前是否是新手期guid
        strContentList.Add(AppFacade.Instance.GetDataManager().ProcessData.Show13UserGuid.ToString());
        //是否有活动弹出框在显示中
        strContentList.Add(GameObject.FindObjectOfType<MapActivityCanvas>()!=null ?GameObject.FindObjectOfType<MapActivityCanvas>().MapSceneGuidIsShowing.ToString():"null");
        //是否是自然量
        strContentList.Add(WordStockUtils.CheckPlayerIsOrganic().ToString());
        //词库分组区间
        strContentList.Add(WordStockUtils.CheckPlayerIsOrganic() ? "AB" : "ABC");
        //Email
        strContentList.Add(AppFacade.Instance.GetDataManager().FireBaseData.FBUserEmail);

        //是否是是pad
        strContentList.Add("" + CUtils.IsIpad() + "排行榜第几周："+AppFacade.Instance.GetDataManager().RankData.Currentweek);
        //用户请求的version号
        strContentList.Add("主版本号9活动版本号11");
        //当前是什么模式
        strContentList.Add($"{AppFacade.Instance.GetDataManager().LevelData.gameMode.ToString()},--{AppFacade.Instance.GetDataManager().ProcessData.LevelTemp}");

        //当前周得分
        strContentList.Add($"{ CUtils.GetCurrentWeekScore(PlayerScore.All_PlayerScore - int.Parse(AppFacade.Instance.GetDataManager().RankData.PreviousScore))}");
        //本地配置文件情况
        strContentList.Add($"主配置{AppFacade.Instance.GetDataManager().ProcessData.GetMainConfig}商业化{AppFacade.Instance.GetDataManager().ProcessData.GetBusinessConfig}活动{AppFacade.Instance.GetDataManager().ProcessData.GetActivityConfig}");

        strContentList.Add($"关卡数:{AppFacade.Instance.GetDataManager().RankData.Previouslevel}分数:{AppFacade.Instance.GetDataManager().RankData.PreviousScore}上传情况:{AppFacade.Instance.GetDataManager().ProcessData.rankUploadInfo}");

        // Builds one line per label: title, value, newline. The loop runs over strTitles, so one
        // missing Add above makes strContentList[i] throw ArgumentOutOfRangeException.
        StringBuilder str = new StringBuilder();
        for (int i = 0; i < strTitles.Length; i++)
        {
            str.Append(strTitles[i]).Append(strContentList[i]).AppendLine();
        }
        ConfigText.text = str.ToString(); ;

        //资源更新进度
        StartCoroutine(ABloadProgress());
    }
    /// <summary>
    /// Polls ProcessData.ABLoadProgress every 0.5 seconds with no exit condition. Unity stops the
    /// coroutine when this GameObject is destroyed or deactivated, as DoClose does.
    /// </summary>
    IEnumerator ABloadProgress()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            AbloadProgressText.text = AppFacade.Instance.GetDataManager().ProcessData.ABLoadProgress.ToString();
        }
    }
    /// <summary>
    /// The command format is MethodName or MethodName,argument, e.g. Addcoin,100 calls
    /// Addcoin("100"). SendMessage reaches a method with that name on any component of this
    /// GameObject, private ones included, and logs an error when no receiver exists.
    /// </summary>
    public void ClickCommond()
    {
        string strCommond = commondText.text;
        if (strCommond.Length > 0)
        {
            if (strCommond.Contains(","))
            {
                // Only the first two comma-separated parts are used, so anything after a second
                // comma is dropped. An empty argument such as Addcoin, reaches the handler as an
                // empty string, which int.Parse rejects.
                string[] strtemp = strCommond.Split(',');
                this.gameObject.SendMessage(strtemp[0], strtemp[1]);
            }
            else
                this.gameObject.SendMessage(strCommond);
        }
    }
    /// <summary>
    /// Each hint handler passes the parsed integer straight to SkillData and then closes.
    /// Non-numeric input throws FormatException before Close runs, so the dialog stays open.
    /// </summary>
    void AddNormalHintTime(string time)
    {
        AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(int.Parse(time));
        Close();
    }
    void AddSpecificHintTime(string time)
    {
        AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintHalfTime(int.Parse(time));
        Close();
    }
    void AddMultiHintTime(string time)
    {
        AppFacade.Instance.GetDataManager().SkillData.AddMultiHintHalfTime(int.Parse(time));
        Close();
    }
    void AddNormalHintCount(string count)
    {
        AppFacade.Instance.GetDataManager().SkillData.AddNormalHintCount(int.Parse(count));
        Close();
    }
    void AddSpecificHintCount(string count)
    {
        AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintCount(int.Parse(count));
        Close();
    }
    void AddMultiHintCount(string count)
    {
        AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(int.Parse(count));
        Close();
    }
    /// <summary>
    /// Sets the unlocked world, then recomputes UnlockedMapLevel from CurrentAbsUnlockLevel and
    /// clears the dynamic-level flag. The quest items are refreshed only after the level data has
    /// changed and the dialog has closed.
    /// </summary>
    void Unlockworld(string level)
    {
        AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld = int.Parse(level);
        AppFacade.Instance.GetDataManager().LevelData.UnlockedMapLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel = false;
        Close();
        AppFacade.Instance.GetEventQuestManager().RefreshItem();
    }
    /// <summary>
    /// Same steps as Unlockworld, applied to the sub-world.
    /// </summary>
    void Unlocksubworld(string level)
    {
        AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld = int.Parse(level);
        AppFacade.Instance.GetDataManager().LevelData.UnlockedMapLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel = false;
        Close();
        AppFacade.Instance.GetEventQuestManager().RefreshItem();
    }
    /// <summary>
    /// Same steps as Unlockworld, applied to the level number.
    /// </summary>
    void Unlocklevel(string level)
    {
        AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel = int.Parse(level);
        AppFacade.Instance.GetDataManager().LevelData.UnlockedMapLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel = false;
        Close();
        AppFacade.Instance.GetEventQuestManager().RefreshItem();
    }
    /// <summary>
    /// The parsed argument is the amount passed to CreditBalance.
    /// </summary>
    void Addcoin(string level)
    {
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(int.Parse(level));
        Close();
    }
    void Showanswer()
    {
        ConsoleManager._instacne.ShowAssistAnswer = true;
        Close();
    }
    /// <summary>
    /// Sends one normal gift request per entry in the friend dictionary and leaves the dialog open.
    /// With no friends, nothing is sent.
    /// </summary>
    void SendGifts()
    {
        foreach (var item in AppFacade.Instance.GetDataManager().FireBaseData.listFriend.Values)
        {
            AppFacade.Instance.GetFireBaseManager().SendNormalGift_OtherToMe(item.id);
        }
    }
    /// <summary>
    /// Expects a JSON object. Each value whose text has no colon gets its own clone of ConfigText
    /// under the same parent. A value containing a colon is treated as nested JSON and parsed
    /// recursively, e.g. {"a":1,"b":{"c":2}} adds texts 1 and 2. A plain string with a colon, such
    /// as a time, fails to parse as an object and throws.
    /// </summary>
    void SetHashTableText(string strConfig)
    {
        Debug.Log(strConfig);
        Hashtable hashConfig = JsonConvert.DeserializeObject<Hashtable>(strConfig);

        foreach (var item in hashConfig.Keys)
        {
            if (!hashConfig[item].ToString().Contains(":"))
            {
                Text text = Instantiate(ConfigText, ConfigText.transform.parent);
                text.text = hashConfig[item].ToString();
            }
            else
                SetHashTableText(hashConfig[item].ToString());
        }
    }

    /// <summary>
    /// Moves the last claim date back by the given number of days, e.g. 2 shifts it two days
    /// earlier. It also resets the stored panel show count to zero.
    /// </summary>
    void RollBackSignDateDays(string days)
    {
        var temp = AppFacade.Instance.GetDataManager().PlayerData.LastDailySignClaimDate;
        AppFacade.Instance.GetDataManager().PlayerData.LastDailySignClaimDate = temp.Add(new TimeSpan(-int.Parse(days), 0, 0, 0));
        //PlayerDailySignPanelShowTimes 设置0
        CPlayerPrefs.SetInt("PlayerDailySignPanelShowTimes", 0);
        Close();
    }
    /// <summary>
    /// Stores the day minus one as the claim count, e.g. 3 sets it to 2.
    /// </summary>
    void SetSignDay(string day)
    {
        AppFacade.Instance.GetDataManager().PlayerData.DailySignClaimCount = int.Parse(day) - 1;
        //PlayerDailySignPanelShowTimes 设置0
        CPlayerPrefs.SetInt("PlayerDailySignPanelShowTimes", 0);
        Close();
    }

    void ShowToast()
    {
        //弹窗
        Toast.instance.ShowMessage("Facebook Login Success!");
    }
    void SetwordGroup(string group)
    {
        AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup = group;
        WordStockUtils.LoadWordLib();
    }
    /// <summary>
    /// Expects level-score, e.g. 12-3400 sets Previouslevel to 12 and PreviousScore to "3400". The
    /// score is kept as text and parsed later in Start. Input without a dash throws
    /// IndexOutOfRangeException.
    /// </summary>
    void Rankinfo(string info)
    {
        string[] temp = info.Split('-');
        AppFacade.Instance.GetDataManager().RankData.Previouslevel = int.Parse(temp[0]);
        AppFacade.Instance.GetDataManager().RankData.PreviousScore = temp[1];
    }
    /// <summary>
    /// Posts 100 generated ranking rows in one loop without waiting for any response. Ids and names
    /// are built from the current time plus i, so each row differs. Each score is the week score
    /// for the total plus i plus 9999. The callbacks only log success or failure.
    /// </summary>
    void Rank()
    {
        for (int i = 0; i < 100; i++)
        {
            var jsonConfig = new JObject(
                new JProperty("deviceId", DateTime.Now.Millisecond + DateTime.Now.Ticks + i),
                new JProperty("fbId", DateTime.Now.Millisecond + i),
                new JProperty("headUrl", AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl),
                new JProperty("fbName", AppFacade.Instance.GetDataManager().FireBaseData.FBUsername + i),
                new JProperty("tempName", DateTime.Now.Millisecond + i),
                new JProperty("lastScore", DateTime.Now.Second),
                       new JProperty("score", (CUtils.GetCurrentWeekScore(PlayerScore.All_PlayerScore + i + 9999) ).ToString()));
            WWWForm upLoadField = new WWWForm();
            // The whole row is sent as JSON text in a single form field.
            upLoadField.AddField("row", jsonConfig.ToString());

            AppFacade.Instance.GetDownloadManager().PostForm("https://scores.example/uploadScoreSandbox", upLoadField,
               (text, responseHeaders) =>
               {
                   TalvoZa.Log.Info("上传分数成功:" + text, null);
               },
               (error) =>
               {
                   TalvoZa.Log.Error("上传分数失败:" + error, null);
               });

        }
    }
    void RankSelf()
    {
        AppFacade.Instance.GetDataManager().RankData.UpLoadInfos(true);
    }
}
