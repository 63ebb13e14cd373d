/*
 * Presents a subscription offer built from dialogData.iapitem. Init fills the texts, hides
 * HideObjects once the purchase has succeeded, and reports the popup with level, player tag, group
 * id and product id. Start hides the activity panel and the banner. CloseButton shows both again
 * at once but delays the base close and ActivitysRewardDialogClose by 0.4 s.
 */
using EventUtil;
using UnityEngine;
using UnityEngine.UI;

public class SubscriptionDialog : PromoteDialog
{
    public Text TextPrivilege;
    public Text TextSpecificHint;
    public Text TextMutiHint;
    public GameObject[] HideObjects;
    protected override void Start()
    {
        base.Start();
        if (CUtils.IsIphoneX())
        {
            // On iPhone X the canvas scales by width only (match value 0).
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
        EventDispatcher.TriggerEvent(GlobalEvents.ActivityPanelShow, false);
        EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);
    }
    protected override void Init()
    {
        base.Init();
        string productPrice = dialogData.iapitem.productPrice;
        if (productPrice == null)
        {
            // With no store price, the dollar price gets a "$" prefix, so 4.99 becomes "$4.99".
            productPrice = string.Format("${0}", dialogData.iapitem.productDollarPrice);
        }
        // The label's own text is the format template, so after this call its {0} placeholder is
        // already replaced.
        TextPrivilege.text = string.Format(TextPrivilege.text, dialogData.iapitem.SubscriptionPeriod);
        TextSpecificHint.text = dialogData.iapitem.productSpecificHint;
        TextMutiHint.text = dialogData.iapitem.productMultiHint;
        if (dialogData.iapitem.isPurchaserSucceed)
        {
            for (int i = 0; i < HideObjects.Length; i++)
            {
                HideObjects[i].SetActive(false);
            }
        }
        int currentAbsUnlockLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        string playerTag = AppFacade.Instance.GetDataManager().BusinessData.PlayerTag;
        string groupId = AppFacade.Instance.GetDataManager().ShopData.GroupId;
        ReportDataManager.SubscriptionPopup(currentAbsUnlockLevel.ToString(), playerTag, groupId, dialogData.iapitem.productId);
    }

    public void ShowSubscriptionPrivilegeDialog()
    {
        DialogController.instance.ShowDialog(DialogType.SubscriptionPrivilegeDialog, DialogShow.STACK);
    }

    public override void CloseButton()
    {
        // The 0.4 s wait runs through Timer tied to this object before the base close and the
        // reward-close event fire.
        Timer.Schedule(this, 0.4f, () =>
        {
            base.CloseButton();
            EventDispatcher.TriggerEvent(GlobalEvents.ActivitysRewardDialogClose);

        });
        EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
        EventDispatcher.TriggerEvent(GlobalEvents.ActivityPanelShow, true);
    }
}
