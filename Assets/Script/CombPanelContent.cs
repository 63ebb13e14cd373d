/*
 * Drives one combo-goal row of the combo activity panel. SetNecessaryElement copies the row's
 * record (looked up by gearType) into local fields for last displayed progress, progress and
 * rewarded. It then starts coroutines for the icon, the reward items, the title and the button
 * state. IncreaseProgeress animates the bar from the last displayed value up to the current
 * progress. When the goal is reached, it marks the row rewarded and opens a reward dialog, whose
 * callback asks the panel to give the gifts and close. The Get button loads the classic-mode play
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CombPanelContent : MonoBehaviour {
    public Transform rewardContent;
    private ActivityItemGearData itemData;
    private CombPanel combPanel;
    public Text Text_tittle;
    public Image progressBar;

    private Dictionary<int, ActivityItemNativeData> activityItemNativeDatas;

    public GameObject RewardedGameObject;
    public GameObject Getbutton;
    public ProgressBar ProgressBar;
    private int LastProgress;
    private int progress;
    private bool rewarded;
    private bool Clicked;

    [SerializeField]
    private Image iconImage;
    public Text progressNumnText;
    void Start()
    {
        // The click handler is attached here in Start, not in the inspector.
        Getbutton.GetComponent<Button>().onClick.AddListener(Onclick);
    }

    void Onclick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        // Clicked is never reset in this class, so only the first tap on a row changes levels and
        // loads the scene. The button sound still plays on every tap.
        if(Clicked) return;

        Clicked = true;
        // After every level is passed, the current position is set to a fixed level and sub-world
        // in the last world (worldCount - 1). Otherwise the player resumes at the furthest
        // unlocked level, sub-world and world.
        if (AppFacade.Instance.GetDataManager().LevelData.HasPassAllLevel())
        {
            AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = 17;
            AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = 4;
            AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = AppFacade.Instance.GetDataManager().WordData.WordInfo.worldCount - 1;
        }
        else
        {
            AppFacade.Instance.GetDataManager().LevelData.CurrentLevel =AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel;
            AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld;
            AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld;
        }
        AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.Classic;
        AppFacade.Instance.GetSceneLoadManager().LoadScene("PlayScene");
    }

    public void SetNecessaryElement(CombPanel combPanel, ActivityItemGearData itemData, Dictionary<int, ActivityItemNativeData> activityItemNativeDatas)
    {
        this.itemData = itemData;
        this.combPanel = combPanel;
        this.activityItemNativeDatas = activityItemNativeDatas;
        ActivityItemNativeData selfNativeData = GetSelfNativeData();
        // The values are copied once. Later changes to the shared record are not seen by this row,
        // and the row's own changes to LastProgress stay local.
        LastProgress = selfNativeData.LastDisplayProgress;
        progress = selfNativeData.progress;
        rewarded = selfNativeData.rewarded;
        StartCoroutine(SetItemImage());
        StartCoroutine(SetItemRewards());
        StartCoroutine(InitData());
        StartCoroutine(SetButtonState());
    }
    
    IEnumerator SetButtonState()
    {
        yield return new WaitForEndOfFrame();
        // The completion sound plays whenever a rewarded row is set up, including rows that were
        // rewarded before the panel opened.
        if (rewarded)
        {
            Sound.instance.Play(Sound.Others.missionconpleted,1);
            RewardedGameObject.SetActive(true);
            Getbutton.SetActive(false);
        }
        else
        {
            RewardedGameObject.SetActive(false);
            Getbutton.SetActive(true);
        }
    }

    IEnumerator SetItemImage()
    {
        yield return null;
        // The last decimal digit of gearType picks the combo tier. For example, gearType 23 gives
        // 3, which gives "Amazing" and loads Activitys/Amazing.
        string imageName = GetImageName(itemData.gearType % 10);
        Texture2D combIcon = AppFacade.Instance.GetResourceManager().LoadLocalAsset<Texture2D>(string.Format("Activitys/{0}", imageName), imageName);
        // If the texture fails to load, the icon keeps its existing sprite.
        if (combIcon != null)
        {
            iconImage.sprite = Sprite.Create(combIcon, new Rect(0, 0, combIcon.width, combIcon.height), new Vector2(0.5f, 0.5f));
        }
    }

    private string GetImageName(int type)
    {
        // Digit 0 and any digit above 5 fall back to "Good".
        string t = "Good";

        switch (type)
        {
            case 0:
                break;
            case 1:
                t = "Great";
                break;
            case 2:
                t = "Excellent";
                break;
            case 3:
                t = "Amazing";
                break;
            case 4:
                t = "Unbelievable";
                break;
            case 5:
                t = "Outstanding";
                break;

        }
        return t;
    }
    IEnumerator SetItemRewards()
    {
        if (itemData.gearReward1 != -1)
        {
            // Same slot rule as the icon names: -1 skips the slot, and any other value indexes the
            // panel's Gift_Item prefabs.
            GameObject go = Instantiate(combPanel.Gift_Item[itemData.gearReward1]);
            yield return null;
            go.transform.SetParent(rewardContent, false);
            go.GetComponent<GiftItem>().SetText(itemData.gearReward1Num + "");
        }

        if (itemData.gearReward2 != -1)
        {
            GameObject go = Instantiate(combPanel.Gift_Item[itemData.gearReward2]);
            yield return null;
            go.transform.SetParent(rewardContent, false);
            go.GetComponent<GiftItem>().SetText(itemData.gearReward2Num + "");
        }
        
    }

    IEnumerator InitData()
    {
        yield return null;
        // The same last digit of gearType is cast to ComboTypeName. A digit with no matching enum
        // member is printed as the number itself.
        int combType = itemData.gearType % 10;
        ComboTypeName typeName = (ComboTypeName)Enum.ToObject(typeof(ComboTypeName), combType);
        Text_tittle.text = String.Format("Complete {0} {1} combos", itemData.gear, typeName);
    }

    public void IncreaseAndShowDialog()
    {
        // The check on gameObject keeps the coroutine from being started on a row whose object has
        // been destroyed.
        if (gameObject)
        {
            StartCoroutine(IncreaseProgeress());
        }
    }

    /// <summary>
    /// Only the row whose gearType equals the argument starts the animation, and the return value
    /// says whether it did. SetRightPosition only logs the row's sibling index.
    /// </summary>
    public bool IncreaseAndShowDialog(int type)
    {
        bool returnValue = false;
        if (type == itemData.gearType)
        {
            StartCoroutine(IncreaseProgeress());
            returnValue = true;
        }
        SetRightPosition();
        return returnValue;
    }

    private void SetRightPosition()
    {
        TalvoZa.Log.Info("item 位置:" + transform.GetSiblingIndex());
    }

    public void SetResetState()
    {
        // The shown count is capped at the target, so progress 12 on a gear of 10 reads "10/10".
        // The bar shows the last displayed fraction without any animation.
        progressNumnText.text = string.Format("{0}/{1}", progress > itemData.gear ? itemData.gear : progress,
            itemData.gear);
        ProgressBar.SetFloat((float)LastProgress / (float)itemData.gear);
    }
    IEnumerator IncreaseProgeress()
    {
        progressNumnText.text = string.Format("{0}/{1}", progress > itemData.gear ? itemData.gear : progress,
            itemData.gear);
        ProgressBar.SetFloat((float)LastProgress / (float)itemData.gear);
        // A float copy lets the bar move in fractional steps between whole progress values.
        float LastProgressInt = LastProgress;
        int progressInt = progress;
        // LastProgress moves to the new value before the animation runs, so a second call starts
        // from it and does not replay the growth.
        LastProgress = progress;
        if (LastProgressInt < progressInt)
        {
            // After a half-second pause, each step of about 0.01 s adds 0.1. Going from 3 to 5
            // takes about 20 steps, and the value is clamped to the target once reached.
            yield return new WaitForSeconds(0.5f);
            while (LastProgressInt < progressInt)
            {
                yield return new WaitForSeconds(0.01f);
                LastProgressInt += 0.1f;
                ProgressBar.SetFloat((float)LastProgressInt / itemData.gear);
                if (LastProgressInt >= progressInt)
                {
                    LastProgressInt = progressInt;
                    ProgressBar.SetFloat((float)progress / (float)itemData.gear);
                    // The reward opens only at the end of a growth animation that reaches the
                    // target. When progress did not grow, the else branch only sets the bar, and
                    // no dialog is shown.
                    if (progressInt >= itemData.gear)
                    {
                        SetButtonRewarded();
                        ShowGiftDialog(itemData);
                    }
                }
            }
        }
        else
        {
            ProgressBar.SetFloat((float)progress / (float)itemData.gear);
        }
        yield return new WaitForEndOfFrame();
        // Saves the shared activity data one frame-end after the animation, whether or not it ran.
        AppFacade.Instance.GetDataManager().CurrentActivityData.SaveActivityData();
    }
    
    ActivityItemNativeData GetSelfNativeData()
    {
        // A missing record gives a fresh one that is not stored, so the row starts at zero and is
        // not rewarded.
        if (activityItemNativeDatas.ContainsKey(itemData.gearType))
        {
            return activityItemNativeDatas[itemData.gearType];
        }

        return new ActivityItemNativeData();
    }

    void ShowGiftDialog(ActivityItemGearData GetGifts)
    {
        List<ActivityGiftData> newSkinDatas = new List<ActivityGiftData>();
        // There are two fixed slots. An empty slot keeps a null prefab and a count of 0. An index
        // past the end of Gift_Item keeps the null prefab but still sets the count.
        GameObject[] _gift_Item = new GameObject[2];
        int[] numberText = new int[2];
        int[] gradeReward = new int[2];
        gradeReward[0] = GetGifts.gearReward1;
        gradeReward[1] = GetGifts.gearReward2;
        if (GetGifts.gearReward1 != -1)
        {
            if (combPanel.Gift_Item.Length > GetGifts.gearReward1)
            {
                _gift_Item[0] = combPanel.Gift_Item[GetGifts.gearReward1];
            }
            numberText[0] = GetGifts.gearReward1Num;
        }
        if (GetGifts.gearReward2 != -1)
        {
            if (combPanel.Gift_Item.Length > GetGifts.gearReward2)
            {
                _gift_Item[1] = combPanel.Gift_Item[GetGifts.gearReward2];
            }
            numberText[1] = GetGifts.gearReward2Num;
        }
        newSkinDatas.Add(new ActivityGiftData(_gift_Item, numberText, gradeReward));
        int combType = itemData.gearType % 10;
        ComboTypeName typeName = (ComboTypeName)Enum.ToObject(typeof(ComboTypeName), combType);
        // The dialog is stacked on the ones already open. When it closes, IncressNestSelf hands
        // control back to the panel.
        DialogController.instance.ShowDialog(DialogType.ActivityReward, DialogShow.STACK, new DialogData(newSkinDatas, String.Format("Complete {0} {1} Combos",GetGifts.gear,typeName), IncressNestSelf));
        // Reports the finished goal with the tier name and gearType joined by "-", for example
        // "name-23".
        ReportDataManager.PlayerFinishActivity("Combos", typeName + "-" + itemData.gearType);
    }

    void SetButtonRewarded()
    {
        RewardedGameObject.SetActive(true);
        Getbutton.SetActive(false);
    }
    void IncressNestSelf()
    {
        // The Unity null check skips the call if the panel has already been destroyed.
        if (combPanel)
        {
            combPanel.IncreaseAndGiveGiftsAndClose();
        }
    }

}
