/*
 * Shows a ranking list in a fading panel. InitSelf stores the entries and writes the player's
 * last-week rank. OnEnable starts InitListView, which fades the CanvasGroup in, waits 0.1 s, then
 * hands onInitializeItem to warpContent and initializes it with the list count. InitSelf therefore
 * has to run before that wait ends, because PreviewlistItem is read then. Each row the warp
 * content builds gets its entry and a 1-based rank through PreviewItem.Init. Start hides the
 * my-rank objects during week 0 or 1. Close fades out and destroys the parent object on a timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using System.Linq;

public class PreViewPanel : MonoBehaviour
{
    [SerializeField]
    private UIWarpContent warpContent;
    [SerializeField]
    private UnityEngine.UI.Text SelfText;
    List<GloInfoCardModel> PreviewlistItem;
    [SerializeField]
    GameObject scrowviewContent;

    public CanvasGroup cgroup;
    [SerializeField]
    private GameObject[] myRankObjects;


    void Start()
    {
        Sound.instance.Play(Sound.Others.PanelShow);
        if (AppFacade.Instance.GetDataManager().RankData.Currentweek == 1 || AppFacade.Instance.GetDataManager().RankData.Currentweek == 0)
        {
            for (int i = 0; i < myRankObjects.Length; i++)
            {
                myRankObjects[i].SetActive(false);
            }
        }
    }


    public void InitSelf(List<GloInfoCardModel> PreviewlistItem)
    {
        this.PreviewlistItem = PreviewlistItem;
        PreviewViewPanelCheck();
    }


    private void PreviewViewPanelCheck()
    {
        // A stored rank of 0 means no ranking, so it shows "My Rank: 1000+". A value of 57 shows
        // "My Rank: 57".
        string i = "1000+";
        if (AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.lastWeekRanking != 0)
        {
            i = AppFacade.Instance.GetDataManager().RankData.ScoreRankData.data.lastWeekRanking.ToString();
        }

        SelfText.text =  "My Rank: " + i;
    }

    void OnEnable()
    {
        StartCoroutine(InitListView());
    }
    IEnumerator InitListView()
    {
        ShowPanel();
        yield return new WaitForSeconds(0.1f);
        warpContent.onInitializeItem = onInitializeItem;
        warpContent.Init(PreviewlistItem.Count);
        yield return new WaitForSeconds(0.8f);
    }

    private void ShowPanel()
    {
        cgroup.DOFade(1, 0.3f);
    }

    private void onInitializeItem(GameObject go, int dataIndex)
    {
        PreviewItem item = go.GetComponent<PreviewItem>();
        if (item)
        {
            // Turns the zero-based data index into a display rank: index 0 becomes rank 1, and
            // PreviewItem uses that to pick the top-three frame.
            item.Init(PreviewlistItem[dataIndex], dataIndex+1);
        }
    }

    public void Close()
    {
        Sound.instance.Play(Sound.Others.PanelClose);
        cgroup.DOFade(0, 0.5f);
        Timer.Schedule(this, 0.3f, () =>
        {
            // Destroys the parent object, not only this panel, so the whole container goes away.
            Destroy(transform.parent.gameObject);
        });
    }

}
