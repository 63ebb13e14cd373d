/*
 * Shows the limited-sale countdown as hours:minutes:seconds, updating on each PromoteController
 * clock tick and once at Start when time remains.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopClockText : MonoBehaviour {

    public Text textClock;

    private void Start() {
        PromoteController.Instance.onClockProgress += OnClockProgress;

        // 重新整理的情況
        int remainSeconds = PromoteController.Instance.limitSaleRemainingTime;
        if(remainSeconds > 0) {
            OnClockProgress(remainSeconds);
        }
    }

    private void OnDestroy() {
        PromoteController.Instance.onClockProgress -= OnClockProgress;
    }

    private void OnClockProgress(int remainSeconds) {
        TimeSpan t = TimeSpan.FromSeconds(remainSeconds);
        // Total hours keep whole days in the hour field, so 90061 seconds shows 25:01:01.
        string text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds);
        textClock.SetText(text);
    }
}
