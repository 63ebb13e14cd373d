/*
 * Fills one quest row from a QuestItem and handles its button. SetInfo must run first: it stores
 * the quest and a refresh callback, then sets text, progress, rewards and icon. GoClick reads the
 * same quest: a finished one is claimed and the owner notified, an unfinished one navigates to its
 * ClickGoID target.
 */
using System;
using System.Collections.Generic;

using UnityEngine.UI;

using UnityEngine;
using TalvoZa;

public class AchievementPanelItem : MonoBehaviour {
    /// <summary>
    /// 描述
    /// </summary>
    public Text des;
    public Text ButtonDes;
    public Image buttonBG;
    public Color butonBGColor;
    /// <summary>
    /// 进度条
    /// </summary>
    public Image progressbar;
    /// <summary>
    /// 剩余时间
    /// </summary>
    public Text TimeText;

    private  QuestItem questItem;

    private bool canUpdate = false;
    /// <summary>
    /// 进度文本
    /// </summary>
    public Text ProgressText;
    /// <summary>
    /// 奖励父节点
    /// </summary>
    public Transform Content;
    [SerializeField]
    private GameObject New;

    [SerializeField]
    private Image itemIcon;

    /// <summary>
    /// Owner's refresh callback, invoked by GoClick after a claim; when it is null GoClick only
    /// logs.
    /// </summary>
    private Action ItemChanged;

    // Use this for initialization
    void Start () {
	}

    /// <summary>
    /// 设置任务项
    /// </summary>
    /// <param name="qt"></param>
    public void SetInfo( QuestItem qt, Action OnItemChanged) {
         questItem = qt;
        ItemChanged = OnItemChanged;
        des.text = qt.DES;
        // Only a finished quest gets the highlight colour; the GO branch leaves the colour
        // unchanged.
        if (qt.EventQuestItemFinished())
        {
            ButtonDes.text = "CLAIM";
            buttonBG.color = butonBGColor;
        }
        else
        {
            ButtonDes.text = "GO";
        }
        ProgressText.text = string.Format("{0}/{1}", qt.CurrentSubTaskFinishCount, qt.totalSubTaskCount);
        // The float casts avoid integer division: 3 of 5 done gives 0.6, not 0.
        progressbar.fillAmount = (float)qt.CurrentSubTaskFinishCount / (float)qt.totalSubTaskCount;
        canUpdate = true;
        SetReward();
       
       
        // New is only switched on here, for quests never shown before.
        if (questItem.showState==EventQuestItem.ShowingState.Never)
        {
            New.SetActive(true);
        }
        SetItemIcon();
    }
    void SetItemIcon()
    {
        string type = questItem.itemType.ToString();
       string itemname= CUtils.GetEventQuestImageName(type,questItem.ComboName.ToString()); 
        Texture2D tex2d = AppFacade.Instance.GetResourceManager().LoadLocalAsset<Texture2D>("Activitys/"+itemname, itemname);
        // With no texture found, the Image keeps its current sprite.
        if (tex2d!=null)
        {
            itemIcon.sprite = Sprite.Create(tex2d, new Rect(0f,0f, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
        }
    }
    /// <summary>
    /// 设置奖励
    /// </summary>
    public void SetReward()
    {
        // Keys are reward ids as strings, parsed with int.Parse; values are amounts. Each call
        // appends more objects under Content.
        Dictionary<string, int> dic = questItem.GetRewarDictionary();
        GameObject obj;
        foreach (var item in dic.Keys)
        {
            obj = RewardUtils.Instance.GetRewardObj(int.Parse(item), dic[item]);
            obj.transform.SetParent(Content, false);
        }
    }
    /// <summary>
    /// 点击GO
    /// </summary>
    public void GoClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        // Claiming is chosen by the same finished check that set the CLAIM label in SetInfo.
        if (questItem.EventQuestItemFinished())
        {
            questItem.ClickGetReward();
            if (ItemChanged != null)
            {
                ItemChanged();
            }
            else
            {
                TalvoZa.Log.Info(">>>> 没有刷新panel 界面的回调");
            }
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ReflashTips);
            ReportDataManager.PlayerClaimQuest(questItem);
        }
        else
        {
            CUtils.Go(questItem.ClickGoID);
        }
    }
}
