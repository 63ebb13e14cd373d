/*
 * Shows the gift list for one daily sign-in reward and decides what follows when that dialog
 * closes. ShowGift takes the controller and the day's config item, builds one icon per positive
 * reward field and stacks the dialog. It also notes whether a wheel reward was present. Close uses
 * that flag to open either the wheel dialog or the multi-hint guide first, or to finish at once.
 * Every path ends in AfterClose, which refreshes the controller's item states and raises
 * SignFinished, so ShowGift must run before Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




public class DailyGiftDialog : Dialog
{
    /// <summary>
    /// Prefabs and sprites assigned in the inspector; each created icon needs a DailySignChildGift
    /// component, which ShowGift fetches from it.
    /// </summary>
    [Header("DailyGiftDialog数据")]
    public GameObject IconNumPrefab;
    public GameObject IconSalePrefab;
    public Sprite GiftCoins;
    public Sprite GiftWheel;
    public Sprite GiftHint1;
    public Sprite GiftHint2;
    public Sprite GiftHint3;
    /// <summary>
    /// Parent for the created icons; ShowGift adds children here and never removes earlier ones.
    /// </summary>
    public GameObject GiftContainer;

    /// <summary>
    /// Set by ShowGift when the day's item has wheel spins; Close checks it before
    /// needShowHint3Ani, so a wheel reward wins when both are true.
    /// </summary>
    private bool needShowWheel = false;
    /// <summary>
    /// Protected so that a derived dialog can set it; read only in Close.
    /// </summary>
    protected bool needShowHint3Ani = false;

    /// <summary>
    /// Stored by ShowGift and used in AfterClose, so Close before ShowGift has no controller to
    /// refresh.
    /// </summary>
    DailySignController ui_controller = null;

    protected override void Start()
    {
        base.Start();
    }


    public override void ReActive()
    {
    }

    /// <summary>
    /// The base close runs first, then the follow-up dialog is opened; AfterClose is attached to
    /// that dialog's close event, so the refresh waits until the follow-up is dismissed.
    /// </summary>
    public override  void Close()
    {
        base.Close();
        if (needShowWheel)
        {
            DialogController.instance.ShowDialog(DialogType.DailyGiftWheel);
            DialogController.instance.current.onDialogClosed += AfterClose;
        } else if (needShowHint3Ani)
        {
            DialogController.instance.ShowDialog(DialogType.MultiHintGuideDialog);
            DialogController.instance.current.onDialogClosed += AfterClose;
        }
        else
        {
            AfterClose(this);
        }
    }

    /// <summary>
    /// Shared end of every close path; its parameter exists only to match the onDialogClosed
    /// handler signature.
    /// </summary>
    private void AfterClose(Dialog dlg)
    {
        ui_controller.UpdateItemState();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.SignFinished);
    }

    /// <summary>
    /// Icons appear in a fixed order: coins, wheel, hint 1 to 3 as counts, then hint 1 to 3 sale
    /// durations. Only fields above zero produce an icon.
    /// </summary>
    public virtual void ShowGift(DailySignController controller, UserConfigDailyGiftItem configItem)
    {
        ui_controller = controller;
        List<GameObject> gifts = new List<GameObject>();

        GameObject iconCoin=null;
        if (configItem.Coins > 0)
        {
            iconCoin = GameObject.Instantiate(IconNumPrefab);
            iconCoin.GetComponent<DailySignChildGift>().SetIcon(GiftCoins);
            iconCoin.GetComponent<DailySignChildGift>().SetCount(configItem.Coins);
            gifts.Add(iconCoin);
        }

        GameObject iconWheel = null;
        if (configItem.WheelTimes > 0)
        {
            iconWheel = GameObject.Instantiate(IconNumPrefab);
            iconWheel.GetComponent<DailySignChildGift>().SetIcon(GiftWheel);
            iconWheel.GetComponent<DailySignChildGift>().SetCount(configItem.WheelTimes);
            gifts.Add(iconWheel);
            needShowWheel = true;
        }

        GameObject iconHint1 = null;
        if (configItem.Hint1Count > 0)
        {
            iconHint1 = GameObject.Instantiate(IconNumPrefab);
            iconHint1.GetComponent<DailySignChildGift>().SetIcon(GiftHint1);
            iconHint1.GetComponent<DailySignChildGift>().SetCount(configItem.Hint1Count);
            gifts.Add(iconHint1);
        }

        GameObject iconHint2 = null;
        if (configItem.Hint2Count > 0)
        {
            iconHint2 = GameObject.Instantiate(IconNumPrefab);
            iconHint2.GetComponent<DailySignChildGift>().SetIcon(GiftHint2);
            iconHint2.GetComponent<DailySignChildGift>().SetCount(configItem.Hint2Count);
            gifts.Add(iconHint2);
        }

        GameObject iconHint3 = null;
        if (configItem.Hint3Count > 0)
        {
            iconHint3 = GameObject.Instantiate(IconNumPrefab);
            iconHint3.GetComponent<DailySignChildGift>().SetIcon(GiftHint3);
            iconHint3.GetComponent<DailySignChildGift>().SetCount(configItem.Hint3Count);
            gifts.Add(iconHint3);
        }

        // Sale entries use the other prefab but the same hint sprites, and show the duration as
        // their number.
        GameObject iconHint1_sale = null;
        if (configItem.Hint1SaleDuration > 0)
        {
            iconHint1_sale = GameObject.Instantiate(IconSalePrefab);
            iconHint1_sale.GetComponent<DailySignChildGift>().SetIcon(GiftHint1);
            iconHint1_sale.GetComponent<DailySignChildGift>().SetCount(configItem.Hint1SaleDuration);
            gifts.Add(iconHint1_sale);
        }

        if (configItem.Hint2SaleDuration > 0)
        {
            GameObject iconHint2_sale = GameObject.Instantiate(IconSalePrefab);
            iconHint2_sale.GetComponent<DailySignChildGift>().SetIcon(GiftHint2);
            iconHint2_sale.GetComponent<DailySignChildGift>().SetCount(configItem.Hint2SaleDuration);
            gifts.Add(iconHint2_sale);
        }

        if (configItem.Hint3SaleDuration > 0)
        {
            GameObject iconHint3_sale = GameObject.Instantiate(IconSalePrefab);
            iconHint3_sale.GetComponent<DailySignChildGift>().SetIcon(GiftHint3);
            iconHint3_sale.GetComponent<DailySignChildGift>().SetCount(configItem.Hint3SaleDuration);
            gifts.Add(iconHint3_sale);
        }

        // One icon or none is drawn at 1.4 scale; two or more use 1. For example coins plus wheel
        // gives two icons, both at scale 1.
        float scaleVal = gifts.Count<=1?1.4f:1f;
        foreach (var item in gifts)
        {
            // Passing false keeps the prefab's local layout instead of its world position when it
            // joins the container.
            item.GetComponent<Transform>().SetParent(GiftContainer.GetComponent<Transform>(), false);
            item.GetComponent<Transform>().SetLocalScaleX(scaleVal);
            item.GetComponent<Transform>().SetLocalScaleY(scaleVal);
        }

        // Shown in stack mode once all icons are in place.
        DialogController.instance.ShowDialog(this,DialogShow.STACK);

    }

}
