/*
 * Spawns one activity panel prefab at a time under this canvas and queues later requests until the
 * current panel closes. ShowPanel instantiates the prefab for the requested type, gives the panel
 * a back reference so it can call ClosePanel, and marks the canvas busy. While busy, requests are
 * queued in arrival order. ClosePanel destroys the current panel, shows the banner again and pulls
 * the next queued type. A guide flag set through the MapSceneDailyShow event lets click-blocking
 * requests be dropped while a guide is up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class MapActivityCanvas : MonoBehaviour
{
    //金币榜
    public GameObject CoinPanel;
    public GameObject CombPanel;
    public GameObject LevelPanel;
    public GameObject RankPanel;
    GameObject currentPanel = null;

    bool isShowing = false;
    [SerializeField]
    private GraphicRaycaster graphicRaycaster;

    Queue<ActivityEnum> queue = new Queue<ActivityEnum>();
    public bool MapSceneGuidIsShowing = false;
    
    void Start()
    {
        EventUtil.EventDispatcher.AddEventListener<bool>(GlobalEvents.MapSceneDailyShow, MapSceneGuidShow);
    }

    void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener<bool>(GlobalEvents.MapSceneDailyShow, MapSceneGuidShow);
    }

    void MapSceneGuidShow(bool openOrClose)
    {
        MapSceneGuidIsShowing = openOrClose;
    }

    public void ShowPanel(ActivityEnum type, bool banClick = false)
    {
        if (banClick)
        {
            // Only requests made with banClick are dropped while a guide is showing; all other
            // requests go ahead.
            if(MapSceneGuidIsShowing || AppFacade.Instance.GetDataManager().ProcessData.Show13UserGuid || CUtils.Is13LevelAndShowGUid())
            {
                return;
            }
        }

        CUtils.CloseBanner();
        Sound.instance.Play(Sound.Others.PanelShow);
        // A queued request still plays the sound and closes the banner now, but it is instantiated
        // later from ClosePanel with banClick false.
        if (isShowing)
        {
            queue.Enqueue(type);
        }
        else
        {
            GameObject go = null;
            switch (type)
            {
                case ActivityEnum.Coin:
                    go = Instantiate(CoinPanel);
                    go.transform.SetParent(this.transform, false);
                    go.GetComponent<ActivityPanel>().SetMapActivityCanvas(this);
                    break;
                case ActivityEnum.Combo:
                    go = Instantiate(CombPanel);
                    go.transform.SetParent(this.transform, false);
                    go.GetComponent<CombPanel>().SetMapActivityCanvas(this);
                    break;
                case ActivityEnum.Level:
                    go = Instantiate(LevelPanel);
                    go.transform.SetParent(this.transform, false);
                    go.GetComponent<ActivityPanel>().SetMapActivityCanvas(this);
                    break;
                case ActivityEnum.Rank:
                    go = Instantiate(RankPanel);
                    go.transform.SetParent(this.transform, false);
                    go.GetComponent<ActivityPanel>().SetMapActivityCanvas(this);
                    break;
                default:
                    break;
            }
            // An unknown type leaves go null, so isShowing stays false and currentPanel is
            // cleared.
            if (go != null)
            {
                isShowing = true;
            }

            currentPanel = go;
        }

        // This runs for queued and shown requests alike, so the raycaster follows the banClick of
        // the most recent call.
        graphicRaycaster.enabled = !banClick;
    }

    void ShowPanel()
    {
        // Only one type is dequeued per close, so queued panels appear one after another.
        if(queue.Count > 0 && !isShowing)
        {
            ShowPanel(queue.Dequeue(), false);
        }
        CUtils.CloseBanner();
    }

    /*** 关闭活动面板 **/
    public void ClosePanel()
    {
        // With no current panel, isShowing is left unchanged and only the queue check runs.
        if(currentPanel)
        {
            this.isShowing = false;
            Destroy(currentPanel);
            CUtils.ShowBanner();
        }
        this.ShowPanel();
    }

    public void ShowRankPanel()
    {
        ShowPanel(ActivityEnum.Rank);
    }
}
