/*
 * Runs when the daily gift button is clicked, after Start has wired the click to this component's
 * Button. It hides FatGameObject by scaling it to zero and copies this button's index_flower into
 * the shared static index. It then randomly opens one of two daily reward dialogs, saves the
 * current time as a string under "DailyRewardTime", and sends a notification.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyGiftButton : MonoBehaviour
{
    private Button button;
    public int index_flower;
	public GameObject FatGameObject;
    // Use this for initialization
    void Start ()
	{
		button = GetComponent<Button> ();    
		if (button != null) {
			button.onClick.AddListener (OnButtonClick);
		}	
	}

	/// <summary>
	/// Shared by every DailyGiftButton, so it holds the index of whichever button was clicked last.
	/// </summary>
	public static int index = 1;

    public void OnButtonClick()
    {
		FatGameObject.gameObject.transform.localScale = Vector3.zero;
        index = index_flower;
        if (RewardHintHalf())
        {
            DialogController.instance.ShowDialog(DialogType.DailyRewardCostLessDialog, null);
        }
        else
        {
            DialogController.instance.ShowDialog(DialogType.DailyRewardCoinDialog, null);
        }
        DateTime dt = DateTime.Now;
        CPlayerPrefs.SetString("DailyRewardTime", dt.ToString());
        AppFacade.Instance.GetLocalNotificationManager().SendAnswerNotification();
    }

    //思路 实际情况作为模拟，用随机产生的方式决定
    bool RewardHintHalf()
    {

        int rate = int.Parse(AppFacade.Instance.GetDataManager().SourceData.dailyRewardData.Rate_HintHalf);
        // Range(0, 100) yields 0 to 99, so with a rate of 30 only the values 0 to 29 pass, a 30
        // percent chance; int.Parse throws if Rate_HintHalf is not a number.
        return UnityEngine.Random.Range(0, 100) % 100 < rate;
    }

 



}
