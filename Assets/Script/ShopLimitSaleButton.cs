/*
 * Shows or hides the limited-sale shop button and opens the limited-sale dialog on click.
 * Listeners live only while the component is enabled, and Start also runs the expiry check
 * directly. The button hides when the sale ends, its tag changes, a limited-sale purchase succeeds
 * or the offer outlives LimitedOfferExistTime, and shows again when a sale starts.
 */
using EventUtil;
using UnityEngine;
using UnityEngine.UI;

public class ShopLimitSaleButton : MonoBehaviour {

    public Button button;

    public ShopClockText clockText;

    private void Start() {
        OnPurchaseInitSucceed();
    }

    private void OnEnable() {
        EventDispatcher.AddEventListener(GlobalEvents.PurchaseInitSuccessful, OnPurchaseInitSucceed);
        EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventDispatcher.AddEventListener(GlobalEvents.LimitSaleStart, OnLimitSaleStart);
        EventDispatcher.AddEventListener(GlobalEvents.LimitSaleEnd, OnLimitSaleEnd);
        // A tag change is handled the same way as the sale ending.
        EventDispatcher.AddEventListener(GlobalEvents.LimitSaleTagChange, OnLimitSaleEnd);

        button.onClick.AddListener(OnClick);
    }


    private void OnDisable() {
        EventDispatcher.RemoveEventListener(GlobalEvents.PurchaseInitSuccessful, OnPurchaseInitSucceed);
        EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventDispatcher.RemoveEventListener(GlobalEvents.LimitSaleStart, OnLimitSaleStart);
        EventDispatcher.RemoveEventListener(GlobalEvents.LimitSaleEnd, OnLimitSaleEnd);
        EventDispatcher.RemoveEventListener(GlobalEvents.LimitSaleTagChange, OnLimitSaleEnd);

        button.onClick.RemoveListener(OnClick);
    }

    private void OnPurchaseSucceed(IapItem item) {
        // iapType must parse as an integer; the event item is not null-checked here.
        IapType type = (IapType)int.Parse(item.iapType);
        if(type == IapType.e_LimitSale) {
            OnClockComplete(); // hide button
        }
    }

    private void OnPurchaseInitSucceed() {
        // Any missing config piece leaves the button as it is rather than hiding it.
        if(AppFacade.Instance.GetDataManager().BusinessData.ConfigData == null) {
            return;
        }

        if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetCurrentUserConfig() == null) { // 從 OnPurchaseSuccessful 呼叫，目前拿不到 ConfigData
            return;
        }

        var iap = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        if(iap == null) {
            return;
        }

        if (!AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive) {
            button.gameObject.SetActive(false);
            return;
        }

        // Elapsed hours since activation are compared to the configured lifetime, e.g. activated
        // 30 hours ago with a lifetime of "24" expires; the cleared flag is saved so later checks
        // hide at once.
        if((System.DateTime.Now - AppFacade.Instance.GetDataManager().ShopData.LimitSaleActiveTime).TotalHours < System.Convert.ToInt32(iap.LimitedOfferExistTime)) {
            button.gameObject.SetActive(true);
        } else {       
            AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;
            button.gameObject.SetActive(false);
        }
    }

    private void OnClockComplete() {
        button.gameObject.SetActive(false);
        // Clearing the flag makes the next OnPurchaseInitSucceed hide the button without the time
        // check.
        AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive = false;
    }

    private void OnClick() {       
        DialogController.instance.ShowDialog(DialogType.LimitSale);
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    private void OnLimitSaleStart() {      
        this.button.gameObject.SetActive(true);
    }

    private void OnLimitSaleEnd() {
        OnClockComplete();
    }
}
