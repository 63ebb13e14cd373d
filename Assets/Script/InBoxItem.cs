/*
 * Shows one inbox gift row and claims it. SetInfo fills the name, picture and text either as a
 * rank reward or as a friend gift, preferring the friend list's name and photo over those stored
 * in the gift. Claiming removes every cached gift from the same sender and pushes the list through
 * UpdateGifts, whose callback only sets flags. Update then acts on those flags: on success it
 * shows the coin dialog and destroys the row; on failure it shows a toast and re-enables the
 * button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InBoxItem : MonoBehaviour
{

    public Text NameText = null;

    Gift gifts;


    public Photo ImagePhoto = null;

    public Text DesText = null;

    public Button buton;

    System.Action hidePanel;

    private bool isRank = false;

    private bool cliamone;


    private bool getFailed;

    /// <summary>
    /// Multiplier for the configured per-gift coin amount, used both in the text and in the claim
    /// dialog.
    /// </summary>
    int times = 1;

    public void SetInfo(Gift gift, System.Action<string> action, int times, System.Action hidePanel)
    {
        gifts = gift;
        this.times = times;
        this.hidePanel = hidePanel;

        // Rank rewards skip the friend lookup and later claim through GetCoinDialogRank.
        if (gift.type == "RewardCoinsInRank")
        {
            RankGift(gift, action, times, hidePanel);
            isRank = true;
            return;
        }

        // When the sender is no longer in the friend list, the name and photo stored in the gift
        // are used.
        FBFriendItem fbitem = FaceBookManager.GetFriendList().Find(x => x.id == gift.fromfbid);
        if (fbitem == null)
        {
            if (gift.type == "2")
            {
                if (NameText) NameText.text = "(GIFT)" + gift.fromfbName;
            }
            else
            {
                if (NameText) NameText.text = gift.fromfbName;
            }

            if (ImagePhoto) ImagePhoto.url = gift.fromfbPhotoUrl;
            if (ImagePhoto) ImagePhoto.Load();
        }
        else
        {
            if (gift.type == "2")
            {
                if (NameText) NameText.text = "(GIFT)" + fbitem.name;
            }
            else
            {
                if (NameText) NameText.text = fbitem.name;
            }

            ImagePhoto.url = fbitem.photoUrl;
            ImagePhoto.Load();

        }
        // Configured amount times the multiplier: 50 with times 3 shows "Sent you 150".
        if (DesText)
            DesText.text = string.Format("Sent you {0}", int.Parse(AppFacade.Instance.GetDataManager().SourceData.FileInit.FaceBookSendCoin) * times);
    }

    void RankGift(Gift gift, System.Action<string> action, int times, System.Action hidePanel)
    {
        NameText.text = "Rank Gift";
        DesText.text = string.Format("Sent you {0}", gift.count);
        // Rank gifts use one configured image instead of a sender photo.
        ImagePhoto.url = AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl;
        ImagePhoto.Load();

    }

    void OnDestroy()
    {
    }



    public void ClickClaim()
    {
        buton.interactable = false;

        // Removes all gifts sharing this sender id, not just this one; three gifts from one friend
        // all disappear with one claim.
        List<Gift> gifts = AppFacade.Instance.GetDataManager().FireBaseData.Gifts.FindAll(x => x.fromfbid == this.gifts.fromfbid);
        for (int i = 0; i < gifts.Count; i++)
        {
            AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Remove(gifts[i]);
        }
        // The callback only records the outcome; the UI work happens in the next Update.
        AppFacade.Instance.GetFireBaseManager().UpdateGifts(delegate (bool req)
        {
            if (req)
            {
                cliamone = true;
            }
            else
            {
                getFailed = true;
            }
        });

        ReportDataManager.FBCollectGift("1");



    }
    void Update()
    {
        if (cliamone)
        {
            // Clearing the flag first makes one success trigger the dialog only once.
            cliamone = false;

            StartCoroutine(isRank ? GetCoinDialogRank() : GetCoinDialog());
            buton.interactable = true;
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.FaceBookNeedRefreshGift);
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RubyBalanceSet, true, true);
            EventUtil.EventDispatcher.TriggerEvent("PlayerClaimItem");

        }

        if (getFailed)
        {
            Toast.instance.ShowMessage(Language.Get("CHECK_CONNECTION"), 1.5f, ToastPositionEnum.low, 35);
            getFailed = false;
            buton.interactable = true;
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.FaceBookNeedRefreshGift);

        }

    }

    /// <summary>
    /// Hides the panel, waits a frame, shows the gift dialog with the multiplied amount, then
    /// destroys this row.
    /// </summary>
    IEnumerator GetCoinDialog()
    {
        if (hidePanel != null) hidePanel();
        yield return 0;
        DialogController.instance.ShowDialog(DialogType.Gift, DialogShow.STACK, new DialogData(int.Parse(AppFacade.Instance.GetDataManager().SourceData.FileInit.FaceBookSendCoin) * times), null);
        ReportDataManager.PlayerGetGiftCoin();
        Destroy(gameObject);
    }


    IEnumerator GetCoinDialogRank()
    {
        if (hidePanel != null) hidePanel();
        yield return 0;
        // The rank reward amount comes from the gift's own count string, which int.Parse must be
        // able to read.
        DialogController.instance.ShowDialog(DialogType.Gift, DialogShow.STACK, new DialogData(int.Parse(gifts.count)), null);
        ReportDataManager.PlayerGetGiftCoin();
        Destroy(gameObject);
    }
}
