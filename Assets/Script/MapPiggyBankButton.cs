/*
 * Shows the map's piggy bank button and keeps its look in step with the piggy bank's fill state.
 * Start subscribes to button clicks, successful purchases and piggy bank claims; a click opens the
 * piggy bank shop dialog, and the other two lead to Refresh. OnDestroy removes the same three
 * subscriptions. Refresh sets the button's visibility from whether the piggy bank is active, picks
 * the IAP items to compare against, and sets the cat sprite, full badge and effect from the
 * resulting state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapPiggyBankButton : MonoBehaviour
{
    public Button PiggyBankButton;
    public Image CatImage;
    public Image FullImage;
    public Sprite[] LevelImages;
    public Sprite[] LevelGrayImages;
	public GameObject EffectObject;
    // Use this for initialization
    void Start()
    {
        PiggyBankButton.onClick.AddListener(OnClick);
        // A purchase may change the piggy bank, so the button is refreshed after each one.
        EventUtil.EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSuccessful);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PiggyBankClaim, Refresh);
        Refresh();
    }

    private void OnDestroy()
    {
        PiggyBankButton.onClick.RemoveListener(OnClick);
        EventUtil.EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSuccessful);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PiggyBankClaim, Refresh);
    }

    private void OnClick()
    {
        DialogController.instance.ShowDialog(DialogType.ShopPiggyBankDialog);
    }

    private void OnPurchaseSuccessful(IapItem item)
    {
        Refresh();
    }

    private void Refresh()
    {
        bool isActive = AppFacade.Instance.GetDataManager().PiggyBankData.IsActive;
        PiggyBankButton.gameObject.SetActive(isActive);
        string browser = AppFacade.Instance.GetDataManager().ShopData.StoreId;
        IapStore iapConfig = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        int level = AppFacade.Instance.GetDataManager().PiggyBankData.Level;
        List<IapItem> showingItemList = AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList;
        // When the data holds no showing list, it falls back to the store config for the current
        // store id and piggy bank level.
        if (showingItemList == null || showingItemList.Count == 0)
        {
            showingItemList = iapConfig.GetPiggyBankIapItem(browser, level);
        }
        // With no item at all, only visibility has been updated and the sprites keep their
        // previous look.
        if (showingItemList.Count == 0)
        {
            return;
        }
        // Only the first item's adjust and limit coin strings are used, and int.Parse throws if
        // either is not an integer.
        PiggyBankData.State state = AppFacade.Instance.GetDataManager().PiggyBankData.GetCurrentState(int.Parse(showingItemList[0].piggybankadjustcoins), int.Parse(showingItemList[0].piggybanklimitcoins));
        switch (state)
        {
            // Empty and Little share the gray sprite with no effect; AboveLimit uses the coloured
            // sprite plus the effect, and Full also shows FullImage.
            case PiggyBankData.State.Empty:
            case PiggyBankData.State.Little:
                // level indexes both sprite arrays directly, so each array needs an entry for
                // every piggy bank level.
                CatImage.sprite = LevelGrayImages[level];
                FullImage.gameObject.SetActive(false);
                EffectObject.gameObject.SetActive(false);
                break;
            case PiggyBankData.State.AboveLimit:
                CatImage.sprite = LevelImages[level];
                FullImage.gameObject.SetActive(false);
                EffectObject.gameObject.SetActive(true);
                break;
            case PiggyBankData.State.Full:
                CatImage.sprite = LevelImages[level];
                FullImage.gameObject.SetActive(true);
                EffectObject.gameObject.SetActive(true);
                break;
        }
    }
}
