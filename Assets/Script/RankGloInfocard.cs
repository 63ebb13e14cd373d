/*
 * A global leaderboard row that also controls a separate pinned "self" card. Init fills rank,
 * name, score and photo. It marks the row as the player's when deviceId equals RankData.IdfaID,
 * then CheckSelf shows Share or Facebook login only on that row. While the in-list copy of the
 * player is active, Update compares its world y with the pinned card. It hides the pinned card
 * once the row is at or above it and shows it again below. Both button handlers close any
 * GlobalRankPanel after acting.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class RankGloInfoCard : MonoBehaviour
{
    [SerializeField]
    private Text RankText;
    [SerializeField]
    private Text name;
    [SerializeField]
    private Text score;
    [SerializeField]
    private Text info;

    /// <summary>
    /// The pinned self card handed to Init; Selfupdate moves its CanvasGroup, so it is only valid
    /// after Init.
    /// </summary>
    private RankGloInfoCard selfGameObject;
    private CanvasGroup selfGameObjectCanvasGroup;
    private GloInfoCardModel gloinfo;
    public bool isUserSelf;
    /// <summary>
    /// True on both the list row and the pinned card when the entry is the player's; it drives the
    /// button choice in CheckSelf.
    /// </summary>
    private bool isUserSelfInList;
    [SerializeField]
    private Photo photo;
    [SerializeField]
    private GameObject LoginFB;
    [SerializeField]
    private GameObject Share;
    [SerializeField]
    private GameObject selfImage;

    Coroutine lateupdate;

    void Start()
    {

    }
    private void OnEnable()
    {
    }


    /// <summary>
    /// Clearing isUserSelf stops this row from driving the pinned card until Init decides again.
    /// </summary>
    public void ReInit()
    {
        isUserSelf = false;
        TalvoZa.Log.Info("ReInit");
    }
    [SerializeField]
    private Sprite defaultSprite;
    public void Init(GloInfoCardModel info, RankGloInfoCard selfGameObject, int rank)
    {
        if (info == null)
        {
            TalvoZa.Log.Info("info is empty");
            return;
        }
        // Resets the picture first so a previous entry's photo is not left showing.
        photo.photo.texture = defaultSprite.texture;
        RankText.text = rank.ToString();
        if (string.IsNullOrEmpty(info.fbName))
        {
            name.text = info.tempName;
        }
        else
        {
            name.text = info.fbName;
        }

        score.text = info.score;
        gloinfo = info;
        this.selfGameObject = selfGameObject;
        selfGameObjectCanvasGroup = selfGameObject.GetComponent<CanvasGroup>();
        // The length test rules out the default "0" and other short ids, so an unset id never
        // counts as the player.
        if (info.deviceId.Length > 2 && info.deviceId == AppFacade.Instance.GetDataManager().RankData.IdfaID)
        {
            // The pinned card itself is named "Self". It gets the buttons but not position
            // tracking, so it never hides itself.
            if (gameObject.name != "Self")
            {
                isUserSelf = true;
            }
            else
                isUserSelf = false;
            isUserSelfInList = true;

            selfImage.SetActive(true);
        }
        else
        {
            isUserSelf = false;
            isUserSelfInList = false;
            selfImage.SetActive(false);
        }

        // A headUrl of five characters or fewer is treated as no picture and keeps the default
        // texture.
        if (info.headUrl.Length>5)
        {
            photo.url = info.headUrl;
            TalvoZa.Log.Info("加载图片" + info.headUrl);
            photo.Load();
        }
        else
        {
            photo.photo.texture = defaultSprite.texture;
        }
        CheckSelf();
     }
    void CheckSelf()
    {
        if (isUserSelfInList)
        {
            if (AppFacade.Instance.GetDataManager().PlayerData.FbLogined)
            {
                Share.SetActive(true);
                LoginFB.SetActive(false);
            }
            else
            {
                LoginFB.SetActive(true);
                Share.SetActive(false);
            }
        }
        else
        {
            LoginFB.SetActive(false);
            Share.SetActive(false);
        }
    }

    public void LoginFBClick()
    {
        AppFacade.Instance.GetFaceBookManager().OnLoginClick();
         GlobalRankPanel panel = FindObjectOfType<GlobalRankPanel>();
        if (panel)
        {
            panel.Close();
        }
    }
    public void ShareClick()
    {
        List<FBFriendItem> AddrankList = CUtils.GetOrderedFriendsIncludeSelf();
        // Counts the rank from the end of the list. With 10 entries and the player at index 2, the
        // rank is 10 - 2 = 8. If the id is missing, FindIndex returns -1 and the rank becomes 11.
        int rank = AddrankList.Count - AddrankList.FindIndex(x => x.id == AppFacade.Instance.GetDataManager().FireBaseData.FBUserID);
      DialogController.instance.ShowDialog(DialogType.ShareRankDialog, DialogShow.STACK, new DialogData(rank));

        GlobalRankPanel panel = FindObjectOfType<GlobalRankPanel>();
        if (panel)
        {
            panel.Close();
        }


    }
    // Update is called once per frame
    void Update()
    {
        Selfupdate();
    }

    void Selfupdate()
    {
        if (isUserSelf)
        {
            Vector3 pos = transform.position;
            if (pos.y >= selfGameObject.transform.position.y)
            {
                // The alpha check means the CanvasGroup is written only when the visibility
                // actually changes, not every frame.
                if (selfGameObjectCanvasGroup.alpha!=0)
                {
                    selfGameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
                    selfGameObject.GetComponent<CanvasGroup>().interactable = false;
                    selfGameObjectCanvasGroup.alpha = 0;
                }

            }
            else
            {
                if (selfGameObjectCanvasGroup.alpha != 1)
                {
                    selfGameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
                    selfGameObject.GetComponent<CanvasGroup>().interactable = true;
                    selfGameObjectCanvasGroup.alpha = 1;
                }
            }
        }
    }
}
