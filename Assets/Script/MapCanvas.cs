/*
 * Map canvas that fades its daily group and world name title in response to global events. It
 * subscribes in Start and unsubscribes in OnDestroy, while Show, Hide and ReActive only defer to
 * the base class.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapCanvas : MyCanvas
{
    /// <summary>
    /// 重置按钮父节点
    /// </summary>
    public GameObject mapResetObj;
    /// <summary>
    /// daily相关组件的父节点
    /// </summary>
    public CanvasGroup dailyGroup;
    public Text worldName;

    public override void Hide()
    {
        base.Hide();
    }

    public override void Show()
    {
        base.Show();
    }


    protected override void ReActive()
    {
        base.ReActive();
    }

    protected override void Start()
    {
        base.Start();

        EventUtil.EventDispatcher.AddEventListener<float>(GlobalEvents.MapAlphaChange, OnMapAlphaChange);
        EventUtil.EventDispatcher.AddEventListener<SubWorld>(GlobalEvents.SubWorldChanged, OnSubWorldChanged);
    }

    private void OnSubWorldChanged(SubWorld subWorldInfo)
    {
        // If the new name matches the one already shown, no fade runs.
        if (worldName.text.Equals(subWorldInfo.gameinfo.worldName))
        {
            return;
        }

        // The title fades out over 0.5s, the text is swapped while it is hidden, and it fades back
        // in over 0.5s, so each change takes one second.
        worldName.DOFade(0, 0.5f).OnComplete(() =>
        {
            worldName.text = subWorldInfo.gameinfo.worldName;
            worldName.DOFade(1, 0.5f);
        });

    }


    private void OnMapAlphaChange(float alpha)
    {
        // Only exactly zero hides; any other alpha, for example 0.3, fades fully in rather than to
        // that value.
        if (alpha==0)
        {
            // Interactivity changes only when a fade completes, so the group stays clickable while
            // it fades out.
            dailyGroup.DOFade(0, 0.5f).OnComplete(()=> { dailyGroup.interactable = false; });
            worldName.DOFade(0,0.5f);
        }
        else
        {
            dailyGroup.DOFade(1, 0.5f).OnComplete(()=> { dailyGroup.interactable = true; });
            worldName.DOFade(1, 0.5f);
        }
    }

    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener<float>(GlobalEvents.MapAlphaChange, OnMapAlphaChange);
        EventUtil.EventDispatcher.RemoveEventListener<SubWorld>(GlobalEvents.SubWorldChanged, OnSubWorldChanged);
    }
}
