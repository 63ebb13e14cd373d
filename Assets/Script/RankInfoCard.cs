/*
 * A friends-leaderboard row with a send-coins or share button. SetCardInfo fills the texts and
 * marks the row as self when fbid equals the Firebase user id. It greys the button when fbid
 * already appears in allid, the stored ids already sent to this period. On the self row it also
 * copies the data onto the pinned card at selfTransform. SendCoin shows a reset countdown, opens
 * the share dialog, or starts a send. The send callback only sets flags; Update picks them up on a
 * later frame to grey the button, record the id and show a toast. Update also hides the pinned
 * card while the self row sits at or above it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

using UnityEngine.UI;

using System.Linq;
using UnityEngine;

public class RankInfoCard : MonoBehaviour
{
    public Photo photo;
    public Text _rankNum;
    public Text _name;
    public Text _score;
    public Image rankPicImage;
    public Image coinsImage;
    public Sprite[] rankPicList;
    public string fbID;
    private bool isSelf;
    public Image buttonImage;
    public Text buttonText;
    public Sprite[] buttonTypeList;

    private Transform selfTransform;
    CanvasGroup selfCanvasGroup;
    [SerializeField]
    private Image selfBG;
    public RawImage selfPhoto;
    public Sprite DefaultSprite;

    /// <summary>
    /// Raw send record: a timestamp, then after '!' the ids already sent to.
    /// </summary>
    string sendIds;
    bool sendok;
    bool sendFailed;

    bool cansend = true;

    string ShareLabel = "Share";
    string SendLabel = "Send     ";


    /// <summary>
    /// False once this friend has been sent to; further clicks then only show the countdown.
    /// </summary>
    bool PlayerCanSend = true;

    /// <summary>
    /// Cleared for invite-style ids so the success path skips the Facebook gift message.
    /// </summary>
    bool realFriend = true;

    public void SetCardInfo(string url, int rankNum, string name, string score, bool isSelfs, string fbid, string allid,Transform selfTransform)
    {
        photo.url = url;
        // rankNum is zero-based: 0 shows "1".
        _rankNum.text = (rankNum+1).ToString();
        _name.text = name;
        _score.text = score;
        fbID = fbid;
        this.selfTransform = selfTransform;
        if (selfPhoto&&DefaultSprite)
        {
            selfPhoto.texture = DefaultSprite.texture;
        }
        selfCanvasGroup = selfTransform.GetComponent<CanvasGroup>();
        if (fbid == AppFacade.Instance.GetDataManager().FireBaseData.FBUserID)
        {
            isSelf = true;
            selfBG.enabled = true;
        }
        else
        {
            isSelf = false;
            selfBG.enabled = false;
        }

        // This is a substring test on the whole stored id string, not a match against separate
        // ids.
        if (allid.Contains(fbid))
        {
            cansend = false;
        }
        else
        {
            cansend = true;
        }
        
        photo.Load();
        if (isSelf)
        {
            buttonImage.sprite = buttonTypeList[0];
            buttonText.text = Language.Get(ShareLabel);
            buttonImage.GetComponent<Image>().color = new Color(0.52734375f, 0.80078125f, 0.16796875f);
           coinsImage.enabled=false;
        }
        else
        {
            buttonImage.sprite = buttonTypeList[1];
            buttonText.text = Language.Get("Send") + "     ";
            coinsImage.enabled = true;
        }
        // Only ranks 0 to 2 get a medal sprite from rankPicList, so that list needs at least three
        // entries.
        if (rankNum < 3)
        {
            rankPicImage.sprite = rankPicList[rankNum];
            rankPicImage.SetColorAlpha(1);
        }

        // Already-sent rows switch to the third button sprite in grey, and PlayerCanSend is turned
        // off.
        if(!cansend)
        {
            buttonImage.sprite = buttonTypeList[2];
            coinsImage.enabled = true;
            buttonImage.color = Color.gray;
            PlayerCanSend = false;
            buttonImage.GetComponent<Image>().color = (Color)Color.gray;
        }

        if(isSelf)
        {
            SetSelf(url, rankNum, name, score, isSelfs, fbid, allid, selfTransform);
        }
    }


    private void SetSelf(string url, int rankNum, string name, string score, bool isSelfs, string fbid, string allid, Transform selfTransform)
    {
        // The pinned card is named "self". When SetCardInfo runs on it, fbid still matches and
        // isSelf is true again. This name check stops it from calling itself in a loop.
        if(gameObject.name != "self")
        {
            RankInfoCard info = selfTransform.GetComponent<RankInfoCard>();
            info.SetCardInfo(url, rankNum, name, score, false, fbid, allid, selfTransform);
        }
    }

    public void SendCoin()
    {
        if (!PlayerCanSend)
        {
            sendIds = CUtils.GetSendFriend();
            string[] temp = sendIds.Split('!');
            // The part before '!' is the time of the first send in the current period.
            string time = temp[0].ToString();
            DateTime olDateTime = DateTime.Parse(time);
            // Remaining time is that time plus 6 hours minus now. TimeSpan text starts "hh:mm:ss",
            // so Remove(8) keeps for example "05:12:30" from "05:12:30.1234567".
            string showtime = olDateTime.AddHours(6).Subtract(DateTime.Now).ToString().Remove(8);
            Toast.instance.ShowMessage("Send coins!Resets in "+ showtime, 1.5f, ToastPositionEnum.low, 35);
            return;
        }
        if (isSelf)
        {
            // Passes the displayed 1-based rank back as a number for the share dialog.
            DialogController.instance.ShowDialog(DialogType.ShareRankDialog, DialogShow.STACK, new DialogData(int.Parse(_rankNum.text)));
        }
        else
        {
            // The button stays disabled until Update handles sendok or sendFailed.
            buttonImage.transform.parent.GetComponent<Button>().interactable = false;
            // Ids longer than 30 characters go out as a Facebook invite instead of a Firebase
            // gift. They count as sent at once, without a callback.
            if (fbID.Length > 30)
            {
                realFriend = false;
                List<string>to = new List<string>();
                to.Add(fbID);
                FBGraph.InvitaFriendWithIDs(to, false);
                sendok = true;

            }
            else
            {
                // The callback only sets flags, so all UI changes happen later in Update.
                AppFacade.Instance.GetFireBaseManager().SendNormalGift(fbID, "1",req => {
                    if(req)
                    {
                        sendok = true;
                    }
                    else
                    {
                        sendFailed = true;
                    }
                    });
            }
            ReportDataManager.fb_rank_send();

        }
    }


    void Update()
    {
        // The pinned card has selfTransform equal to its own transform, so it skips this and never
        // hides itself.
        if(isSelf && selfTransform != transform)
        {
            Vector3 pos = transform.position;
            if (pos.y >= selfTransform.position.y)
            {
                if (selfCanvasGroup.alpha == 1)
                {
                    selfCanvasGroup.blocksRaycasts = false;
                    selfCanvasGroup.interactable = false;
                    selfCanvasGroup.alpha = 0;
                }

            }
            else
            {
                if (selfCanvasGroup.alpha == 0)
                {
                    selfCanvasGroup.blocksRaycasts = true;
                    selfCanvasGroup.interactable = true;
                    selfCanvasGroup.alpha = 1;
                }
            }
        }

        if (sendok)
        {
            sendok = false;
          
            // Records this id so later SetCardInfo calls see it in allid and grey the button.
            CUtils.SetSendFriend(fbID);
            buttonImage.sprite = buttonTypeList[2];
            buttonImage.color = Color.gray;
            PlayerCanSend = false;
            buttonImage.GetComponent<Image>().color = (Color)Color.gray;
            if (realFriend)
            {
                FBGraph.SendGiftMessage(fbID);
            }

            ReportDataManager.fb_rank_send();
            Toast.instance.ShowMessage("Send Successful", 1.5f, ToastPositionEnum.low, 35);
            buttonImage.transform.parent.GetComponent<Button>().interactable = true;
        }

        if(sendFailed)
        {
            Toast.instance.ShowMessage(Language.Get("CHECK_CONNECTION"), 1.5f, ToastPositionEnum.low, 35);
            sendFailed = false;
            buttonImage.transform.parent.GetComponent<Button>().interactable = true;
        }



    }

    /// <summary>
    /// Logs a share result as error, cancelled, success or empty, checked in that order.
    /// </summary>
    void ShareResult(IShareResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            TalvoZa.Log.Info("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            TalvoZa.Log.Info("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            TalvoZa.Log.Info("Success Response:\n" + result.RawResult);
        }
        else
        {
            TalvoZa.Log.Info("Empty Response\n");
        }
    }
}
