/*
 * Shows one quest row. SetInfo must be called first, because it stores the quest and a refresh
 * callback and fills the text, progress, difficulty flag, reward icons, new marker and item icon.
 * GoClick then does one of two things. For a finished quest, it claims the reward, invokes the
 * callback, fires ReflashTips and reports the claim. Otherwise it sends the player to the quest's
 * ClickGoID target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestPanelItem : MonoBehaviour
{
    public Text des;

    public Text ButtonDes;
    public Image buttonBG;


    public Color butonBGColor;

    public Image progressbar;
    public Text TimeText;
    private QuestItem questItem;
    bool canUpdate;
    public Transform Content;
    public Text ProgressText;

    public GameObject easyHardFlag;


    [SerializeField]
    GameObject New;

    [SerializeField]
    Image itemIcon;

    // Use this for initialization
    void Start()
    {
    
    }

    Action ItemChanged;
    public void SetInfo(QuestItem qt, System.Action OnItemChanged)
    {
        questItem = qt;
        ItemChanged = OnItemChanged;

    

        des.text = qt.DES;
        if (qt.EventQuestItemFinished())
        {
            // A finished quest shows CLAIM with the highlight colour. An unfinished one only gets
            // the GO text and keeps whatever background colour it already had.
            ButtonDes.text = "CLAIM";
            buttonBG.color = butonBGColor;
        }
        else
        {
            ButtonDes.text = "GO";
        }

        if (qt.DifficultDegree == EventQuestItem.DifficultyDegree.Special)
        {
            easyHardFlag.SetActive(true);
        }
        else
        {
            easyHardFlag.SetActive(false);
        }

        ProgressText.text = string.Format("{0}/{1}", qt.CurrentSubTaskFinishCount, qt.totalSubTaskCount);
        // Cast to float so partial progress fills proportionally; for example, 50 of 200 gives
        // 0.25.
        progressbar.fillAmount = (float)qt.CurrentSubTaskFinishCount / qt.totalSubTaskCount;
        canUpdate = true;
        SetReward();


        // The marker is only switched on here, never off, so a shown quest keeps the object's
        // existing active state.
        if (questItem.showState == EventQuestItem.ShowingState.NotShowed)
        {
            New.SetActive(true);
        }
        SetItemIcon();

    }
    void SetItemIcon()
    {
        string currentType = questItem.itemType.ToString();
        string currentSpriteKey;
        var comboName = questItem.ComboName;
        // The sprite key is built from the quest type name and its ComboName, and the texture is
        // loaded from the Activitys folder under that key. The icon stays unchanged when loading
        // returns null.
        currentSpriteKey = CUtils.GetEventQuestImageName(currentType, comboName.ToString());


        var tex = AppFacade.Instance.GetResourceManager().LoadLocalAsset<Texture2D>("Activitys/" + currentSpriteKey, currentSpriteKey);
        if (tex != null)
        {
            itemIcon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }

    }
    public void SetReward()
    {

        Dictionary<string, int> Rewards = questItem.GetRewarDictionary();
        // Each reward key is parsed as an integer item ID. Its object is parented under Content
        // without keeping world position, so it lays out inside the row.
        foreach (var key in Rewards.Keys)
        {
            var reward = RewardUtils.Instance.GetRewardObj(int.Parse(key), Rewards[key]);
            reward.transform.SetParent(Content, false);
        }
    }
    public void GoClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        if (questItem.EventQuestItemFinished()) //可以领取
        {
            questItem.ClickGetReward();
            // The owner's callback runs after the claim so a refreshed panel reads the claimed
            // state.
            if (ItemChanged != null)
            {
                ItemChanged.Invoke();//这是一个回调
            }
            else
            {
                TalvoZa.Log.Info(">>>> 没有刷新panel 界面的回调");
            }
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ReflashTips);
            ReportDataManager.PlayerClaimDailyQuest(questItem);
        }
        else
        {
            CUtils.Go(questItem.ClickGoID);
        }

    }






}
