/*
 * Shows how many hours of timed hint the player bought, from counts of half-hour and one-hour
 * purchases, and grants that time when the dialog closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HalfHintDialog : Dialog
{
    public Text text;
    private float _halfHintTime;
    
    protected override void Start()
    {
        base.Start();
        UserConfigData configData = AppFacade.Instance.GetDataManager().BusinessData.ConfigData;
        if (configData == null)
            return;
        
        int halfHourTimes = AppFacade.Instance.GetDataManager().ShopData.PurchaseHalfHourTimes;
        int oneHourTimes = AppFacade.Instance.GetDataManager().ShopData.PurchaseOneHourTimes;
        // Two half-hour purchases and one one-hour purchase give 0.5*2 + 1 = 2 hours; without
        // config data the total stays 0.
        _halfHintTime += 0.5f * halfHourTimes;
        _halfHintTime += (oneHourTimes * 1);

        // The label's own text serves as the format template, with the hour total filled into its
        // {0} slot.
        text.text = string.Format(text.text, _halfHintTime);
    }

    public override void Close()
    {
        base.Close();
        // Counted in ticks (in double, so a half hour stays whole), 2.5 becomes 2 h 30 min.
        TimeSpan time = new TimeSpan((long)(_halfHintTime * (double)TimeSpan.TicksPerHour));
        AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(time.Hours, time.Minutes);
        AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime = DateTime.Now;
    }
}
