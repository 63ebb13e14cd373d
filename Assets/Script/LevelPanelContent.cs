/*
 * Shows one reward tier row in a level panel: the tier's level label, the reward items it grants
 * and a claimed marker. After the row is instantiated, SetNecessaryElement must be called with the
 * owning panel, the tier data and a dictionary of saved claim states. It looks up this row's saved
 * state once, then starts coroutines that spawn the reward icons and set the marker. The Go button
 * loads the play scene at the furthest unlocked level, or at a fixed last level once every level
 * is passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelPanelContent : MonoBehaviour
{
    private ActivityItemGearData itemData;
    private Dictionary<int, ActivityItemNativeData> activityItemNativeDatas;
    private LevelPanel combPanel;

    public Transform rewardContent;
    public GameObject RewardedGameObject;
    public GameObject Getbutton;
    public Text gearText;
    private ActivityItemNativeData selfNativeData;
    private bool hanButtonAnim;
    /// <summary>
    /// Set on the first click and never cleared here, so later clicks are ignored for this
    /// component's lifetime and the scene load cannot be triggered twice.
    /// </summary>
    private bool clickGo = false;
    void Start()
    {
        Getbutton.GetComponent<Button>().onClick.AddListener(ClickGo);
    }

    private void ClickGo()
    {
        if (clickGo) return;
        clickGo = true;
        // When every level is passed, the row uses level 17 and sub-world 4 of the last world
        // (worldCount minus 1); otherwise it copies the unlocked position.
        if (AppFacade.Instance.GetDataManager().LevelData.HasPassAllLevel()){
            AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = 17;
            AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = 4;
            AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = AppFacade.Instance.GetDataManager().WordData.WordInfo.worldCount - 1;
        }else{
		AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel;
        AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld;
        AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld;
		}
        // The mode is forced to Classic before the scene load, so the play scene never starts in a
        // mode left over from earlier.
        AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.Classic;
        AppFacade.Instance.GetSceneLoadManager().LoadScene("PlayScene");
    }

    public void SetNecessaryElement(LevelPanel combPanel, ActivityItemGearData itemData, Dictionary<int, ActivityItemNativeData> activityItemNativeDatas, bool hanButtonAnim)
    {
        this.itemData = itemData;
        this.combPanel = combPanel;
        this.activityItemNativeDatas = activityItemNativeDatas;
        this.hanButtonAnim = hanButtonAnim;
        // Looked up before the coroutines start, because SetButtonState and ChangeButtonState both
        // read selfNativeData.
        this.selfNativeData = GetSelfNativeData();
        StartCoroutine(SetItemRewards());
        StartCoroutine(SetButtonState());
        gearText.text = itemData.gear + "lv";
    }

    public void ChangeButtonState(int gearType)
    {
        if (itemData.gear == gearType)
        {
            if (selfNativeData.rewarded)
            {
                RewardedGameObject.SetActive(true);
                Getbutton.SetActive(false);
            }
            else
            {
                RewardedGameObject.SetActive(false);
                Getbutton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns a new ActivityItemNativeData when the dictionary has no entry for gearType, so
    /// callers always get an object; that object is not added to the dictionary.
    /// </summary>
    ActivityItemNativeData GetSelfNativeData()
    {
        if (activityItemNativeDatas.ContainsKey(itemData.gearType))
        {
            return activityItemNativeDatas[itemData.gearType];
        }
        else
        {
            return new ActivityItemNativeData();
        }
        
    }
   
    IEnumerator SetItemRewards()
    {
        // A reward index of -1 means the slot is empty; any other value indexes
        // combPanel.ActivityGiftItmes, so gearReward1 = 2 spawns a copy of the third prefab
        // labelled with gearReward1Num.
        if (itemData.gearReward1!=-1)
        {
            GameObject gameobject = Instantiate(combPanel.ActivityGiftItmes[itemData.gearReward1]);
            // The copy waits one frame before it is parented, and SetParent with false keeps the
            // prefab's local layout values under rewardContent.
            yield return null;
            gameobject.transform.SetParent(this.rewardContent, false);
            gameobject.GetComponent<GiftItem>().SetText(itemData.gearReward1Num + "", false);
        }
        if (itemData.gearReward2 != -1)
        {
			TalvoZa.Log.Info ("level奖励"+itemData.gearReward2);
            GameObject gameobject = Instantiate(combPanel.ActivityGiftItmes[itemData.gearReward2]);
            yield return null;
            gameobject.transform.SetParent(this.rewardContent, false);
            gameobject.GetComponent<GiftItem>().SetText(itemData.gearReward2Num + "", false);
        }
    }
    IEnumerator SetButtonState()
    {
        // The marker is set at the end of the frame; when hanButtonAnim is true, both objects are
        // hidden whatever the claim state.
        yield return new WaitForEndOfFrame();
          
            if (hanButtonAnim)
            {
                RewardedGameObject.SetActive(false); 
                Getbutton.SetActive(false);
            }
            else
            {
                if (selfNativeData.rewarded)
                {
                    RewardedGameObject.SetActive(true); 
                    Getbutton.SetActive(false);
                }
                else
                {
                    RewardedGameObject.SetActive(false);
                    Getbutton.SetActive(false);
                }
            }
        
    }
}
