/*
 * Time-limited subscription promotion that counts down to iapItem.endTime and destroys itself when
 * the countdown runs out. When clicked, it reports the click and opens the subscription dialog
 * marked as opened from the activity.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopSubscriptionActivityItem : ShopSubscriptionOpenDialog
{
    public Text textClock;
    TimeSpan span;

    protected override void Start()
    {
        Initialize();
        // Looks for the Button among the item's children, where the base class uses a Button on
        // the item itself.
        GetComponentInChildren<Button>().onClick.AddListener(ShowDialog);
    }

    protected override void OnDestroy()
    {
        GetComponentInChildren<Button>().onClick.RemoveListener(ShowDialog);
    }

    protected override void Initialize()
    {
        base.Initialize();

        textClock.text = string.Empty;
        // The parsed end time is subtracted from UtcNow, so endTime is read as UTC;
        // Convert.ToDateTime uses the current culture.
        DateTime time = Convert.ToDateTime(iapItem.endTime);
        span = time - DateTime.UtcNow ;
        TimersManager.SetLoopableTimer(this, 1f, () =>
        {
            OnClockText();
        });
    }

    private void OnClockText()
    {
        // The second is subtracted before formatting, so the first display is already one second
        // below the initial span.
        span = span.Subtract(new TimeSpan(0, 0, 1));

        textClock.text = CUtils.GetFormatTime(span);
        if (span.TotalSeconds <= 0)
        {
            Destroy(gameObject) ;
        }
    }

    protected override void ShowDialog()
    {
        int ccureentAbsUnlockLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        string playerTag = AppFacade.Instance.GetDataManager().BusinessData.PlayerTag;
        string groupId = AppFacade.Instance.GetDataManager().ShopData.GroupId;
        ReportDataManager.SubscriptionActivityOnClick(ccureentAbsUnlockLevel.ToString(), playerTag, groupId,iapItem.productId);
        // Set before the dialog opens so that the purchase-success report in ShopSubscriptionItem
        // reads e_activity as the open style.
        AppFacade.Instance.GetDataManager().ShopData.SubDialogOpenStyle = PurchaseData.SubscriptionDialogOpenStype.e_activity;
        DialogController.instance.ShowDialog(DialogType.SubscriptionDialog, DialogShow.REPLACE_CURRENT, new DialogData(Int32.Parse(iapItem.productCoins), iapItem));

       
    }
}
