/*
 * Half-price badge for a hint button. The hint classes set hintCost and show or hide the badge,
 * and hiding also disables this component so Update stops polling.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintHalfComp : MonoBehaviour
{
    [Header("Hint半价组件")]
    public Text coinCost;
    public Text hintHalfTime;
    public GameObject hintHalfObject;

    public HintBase _hintBase;
    public int hintCost = 50;

    /// <summary>
    /// Starts at 30 so the first Update refreshes at once; after that the clock text refreshes
    /// every 30th frame.
    /// </summary>
    private int framecount = 30;

    void Update()
    {
        if (framecount >= 30)
        {
            framecount = 0;
            SetHintTime();
        }

        framecount++;
    }

    public void SetHintTime()
    {
        var timeSpan = _hintBase.CheckHintHalf();
        hintHalfTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
        timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    public void ShowHintHalf()
    {
        coinCost.text = hintCost.ToString();
        hintHalfObject.SetActive(true);
    }

    public void HideHintHalf()
    {
        coinCost.text = hintCost.ToString();
        hintHalfObject.SetActive(false);
        enabled = false;
    }
}
