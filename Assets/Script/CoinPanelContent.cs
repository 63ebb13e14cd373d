/*
 * Drives one row of the coins activity panel. SetNecessaryElement stores the gear definition, the
 * owning panel and the shared per-gear records, and writes the gear amount as the row label. It
 * then starts one coroutine that spawns the reward icons and another that sets the rewarded mark.
 * The row's record is found by gearType; if it is missing, a fresh record is used, so the row
 * shows as not rewarded. ChangeButtonState lets the panel refresh only the row whose gear value
 * equals the argument.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinPanelContent : MonoBehaviour {
    public Transform rewardContent;
    private ActivityItemGearData itemData;
    private CoinsPanel combPanel;
    public GameObject RewardedGameObject;
    public GameObject Getbutton;

    public Text currentProgress;

    private Dictionary<int, ActivityItemNativeData> activityItemNativeDatas;
    private ActivityItemNativeData selfNativeData;
    private bool hasButtonChangeAninator;

    void Start()
    {
        // The get button starts hidden, and the code in this class only ever hides it again.
        Getbutton.SetActive(false);
    }

    private void ClickGo()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        DialogController.instance.ShowDialog(DialogType.Shop, null);
    }

    public void SetNecessaryElement(CoinsPanel combPanel, ActivityItemGearData itemData, Dictionary<int, ActivityItemNativeData> activityItemNativeDatas, bool hasButtonChangeAninator)
    {
        this.itemData = itemData;
        this.combPanel = combPanel;
        this.activityItemNativeDatas = activityItemNativeDatas;
        this.hasButtonChangeAninator = hasButtonChangeAninator;
        currentProgress.text = "$" + itemData.gear;
        selfNativeData = GetSelfNativeData();
        StartCoroutine(SetItemRewards());
        StartCoroutine(SetButtonState());
    }

    public void ChangeButtonState(int gearType)
    {
        // This matches the argument against gear, not gearType. A call with any other value
        // changes nothing.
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
            }
        }
    }

    ActivityItemNativeData GetSelfNativeData()
    {
        // A fresh record is not added to the dictionary, so nothing written to it is kept in the
        // shared data.
        if (activityItemNativeDatas.ContainsKey(itemData.gearType))
        {
            return activityItemNativeDatas[itemData.gearType];
        }

        return new ActivityItemNativeData();
    }

    IEnumerator SetItemRewards()
    {
        // A value of -1 marks an empty reward slot. Any other value is used as an index into the
        // panel's ActivityGiftItmes prefabs.
        if (itemData.gearReward1 != -1)
        {
            GameObject go = Instantiate(combPanel.ActivityGiftItmes[itemData.gearReward1]);
            // Waits one frame between instantiating and parenting. SetParent with false keeps the
            // prefab's local layout values under rewardContent.
            yield return null;
            go.transform.SetParent(rewardContent,false);
            go.GetComponent<GiftItem>().SetText(itemData.gearReward1Num + "");
        }

        if (itemData.gearReward2 != -1)
        {
            GameObject go = Instantiate(combPanel.ActivityGiftItmes[itemData.gearReward2]);
            yield return null;
            go.transform.SetParent(rewardContent,false);
            go.GetComponent<GiftItem>().SetText(itemData.gearReward2Num + "");
        }
    }
    
    IEnumerator SetButtonState()
    {
        // Runs at the end of the frame, after SetNecessaryElement has returned and the reward
        // coroutine has started.
        yield return new WaitForEndOfFrame();
        // When the panel will animate the change, the rewarded mark starts hidden whatever the
        // record says.
        if (hasButtonChangeAninator)
        {
            RewardedGameObject.SetActive(false);
        }
        else if (selfNativeData.rewarded)
        {
            RewardedGameObject.SetActive(true);
            Getbutton.SetActive(false);
        }
        else
        {
            RewardedGameObject.SetActive(false);
        }
    }
}
