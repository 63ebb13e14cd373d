/*
 * Switches between the main UI canvases. ShowCanvas by type looks the canvas up in baseCanvas by
 * the enum value and tags it with that type. It then hides the current canvas and shows the new
 * one, animated or at once. The settings button is hidden only for the Daily canvas. Start sends a
 * notification through the local notification manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MyCanvasController : MonoBehaviour
{
    public static MyCanvasController _instance;
    [HideInInspector]
    public MyCanvas current;
    public MyCanvas[] baseCanvas;

    public Action onDialogOpened;
    public Action onDialogClosed;

    public Stack<MyCanvas> canvases = new Stack<MyCanvas>();

    public CanvasGroup TogetherCanvas;

    public GameObject rubyBalance;
    public GameObject ScevenDayPrefab;
    public GameObject LuckyWheelprefab;

    public static MyCanvasController instance
    {
        get
        {
            if (_instance == null)
            {
                // Found in the scene on first access and cached.
                _instance = FindObjectOfType<MyCanvasController>();
            }
            return _instance;
        }
    }

    public void ShowCanvas(MyCanvasType type, bool atOnce = false)
    {
        MyCanvas canvas = GetCanvas(type);
        ShowCanvas(canvas, atOnce);
        if (type == MyCanvasType.Daily)
        {
            TogetherCanvasController.instance.HideSettingButton();
        }
        else
        {
            TogetherCanvasController.instance.ShowSettingButton();
        }
    }

    public void ShowCanvas(MyCanvas canvas, bool atOnce = false)
    {
        // current is null before the first ShowCanvas, so nothing is hidden then.
        if (current != null)
        {
            current.Hide();
        }
        current = canvas;
        if (atOnce)
        {
            current.ShowAtOnce();
        }
        else
        {
            current.Show();
        }
    }

    public void SetRubyBalanceShow(bool isShow)
    {
        rubyBalance.SetActive(isShow);
    }

    public MyCanvasType GetCurrentCanvasType()
    {
        // A canvas must have been shown first; otherwise current is null.
        return current.canvasType;
    }

    public MyCanvas GetCanvas(MyCanvasType type)
    {
        // baseCanvas must be ordered by MyCanvasType values. Stamping the type here lets
        // GetCurrentCanvasType read it back.
        var ret = baseCanvas[(int)type];
        ret.canvasType = type;
        return ret;
    }

    void Start()
    {
        var localNotificationManager = AppFacade.Instance.GetLocalNotificationManager();
        localNotificationManager.SendAnswerNotification();
    }

    public void DailyReward()
    {

    }

    private void OperateOldUserScore()
    {
        ScoreController.Instance.CountLastScore();
        CPlayerPrefs.SetBool("OperateOldUserScore", true);
    }
}
