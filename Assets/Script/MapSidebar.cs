/*
 * Runs a slide-out sidebar on the map. Each button id indexes a panel prefab, which ShowPanel
 * instantiates under SlideCase while the animator plays "Show". HidePanel plays "Hide" and
 * destroys the panel shortly before the hide clip ends. _lastCaseIndex, _currentPanel, isInShowing
 * and isInClosing are shared between these steps and gate clicks and the Escape key during
 * transitions. Panels opened automatically (the forced daily sign, ShowPanelAndBanOthers) go
 * through AutoShowPanelQueue, which each hide advances after 1.5 s while the camera raycaster
 * stays disabled. Gift data loaded from Firebase sets a flag that Update copies to the inbox dot
 * once per second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using TalvoZa;
using UnityEngine.EventSystems;
using SimpleJson;
using Firebase.Database;
using Facebook.Unity;

public class MapSidebar : MonoBehaviour, IFireBaseListener
{
    public Animator Animator;
    public AnimationClip HideAnimation;
    public float ButtonAniInterval;
    /// <summary>
    /// Buttons are indexed by the same id as PanelPrefabList; a button's toggle tells ClickButton
    /// whether its panel is open, and index 6 is the daily-sign button that Start shows or hides.
    /// </summary>
    public SlideCaseButton[] SlideCaseButtonList;
    public Transform SlideCase;
    public GameObject FbLoginPanel;
    public GameObject[] PanelPrefabList;
    public GameObject[] FacebookNotLoginTips;
    public GameObject InboxGameObject;
    public GameObject BlockObj;
    public GameObject DailySignTip;
    private GameObject _currentPanel;
    private GameObject _tempPanel;
    /// <summary>
    /// -1 means no panel is open; ShowPanel stores the shown id here and HidePanel resets it.
    /// </summary>
    private int _lastCaseIndex = -1;
    /// <summary>
    /// Starts true, so Escape is ignored until the first panel opened from the closed state has
    /// been shown for 0.5 s.
    /// </summary>
    private bool isInShowing = true;
    private bool isInClosing = false;
    /// <summary>
    /// Set through ServerTimeReachable; while false, buttons 3, 4 and 5 refuse to open.
    /// </summary>
    private bool ServerTimeReach = false;
    public GraphicRaycaster CamGraphicRaycaster;
    /// <summary>
    /// The head of the queue is the auto-shown panel currently open; it is removed only after that
    /// panel is hidden.
    /// </summary>
    private Queue<int> AutoShowPanelQueue = new Queue<int>();
    private bool PlayerCanClickOtherPanelButton = true;
    private const int DailySignID = 6;

    public GameObject ClickLayer;
    public GameObject ClickLayer_ipad;

    /// <summary>
    /// Kept so a later ShowPanel can stop a banner toggle that is still waiting.
    /// </summary>
    private Coroutine ShowOrCloseBanner;
    public EventQuestWindow EventQuestWindow;

    #region IFireBaseListener
    public void OnValueChanged(object sender, ValueChangedEventArgs e)
    {
        Debug.Log("+++ map_3");
        Log.Info("FireBase MapSidebarOnValueChanged");
        // Reads the node "androidGift/<FBUserID>" and hands the returned JSON to SetGiftData.
        FireBaseGragh.GetJsonFormFirebaseData(string.Format("{0}/{1}", "androidGift", AppFacade.Instance.GetDataManager().FireBaseData.FBUserID), SetGiftData);
    }


    public void OnChildAdded(object sender, ChildChangedEventArgs e)
    {
        Log.Info("FireBase MapSidebarOnValueChanged1");
    }

    public void OnChildChanged(object sender, ChildChangedEventArgs e)
    {
        Log.Info("FireBase MapSidebarOnValueChanged2");
    }

    public void OnChildRemoved(object sender, ChildChangedEventArgs e)
    {
        Log.Info("FireBase MapSidebarOnValueChanged3");
    }

    public void OnChildMoved(object sender, ChildChangedEventArgs e)
    {
        Log.Info("FireBase MapSidebarOnValueChanged4");
    }
    #endregion
    void Awake()
    {
      
    }

    void Start()
    {
        Debug.Log("+++ map_1");
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.DailySignStateChanged, OnDailySignStateChanged);

        // Must run before anything reads ClickLayer, so that on iPad the iPad layer is the one
        // used everywhere below.
        ResetIpadView();
        // When daily sign is not valid, the button is hidden and Start returns early, so no tip
        // and no forced show happen.
        if (!DailySignController.IsValid())
        {
            SlideCaseButtonList[6].gameObject.SetActive(false);
            return;
        }

        SlideCaseButtonList[6].gameObject.SetActive(true);
        if (DailySignController.IsDailySignMustShow())
        {
            //强制显示
            DailySignTip.SetActive(true);
            Log.Info("强制显示每日领奖");
            // The forced show waits 1.5 s and can still be skipped if a guide is showing.
            StartCoroutine(ForceShowDailySign());
        }
        else
        {
            DailySignTip.SetActive(DailySignController.isCanClaim());
        }
    }
    void ResetIpadView()
    {
        if(CUtils.IsIpad())
        {
            ClickLayer = ClickLayer_ipad;
        }
    }
    void FaceBookLoginedAndInfoLoadedSuccessful()
    {
        Debug.Log("+++ map_7");
        // Listening starts only with both logins and a user id longer than two characters.
        if (FB.IsLoggedIn && AppFacade.Instance.GetFireBaseManager().isLogIn && AppFacade.Instance.GetDataManager().FireBaseData.FBUserID.Length > 2)
        {
            FireBaseGragh.RegisterListener(this, AppFacade.Instance.GetFireBaseManager().GetGiftPath());
        }
    }
    private void OnDestroy()
    {
        Debug.Log("+++ map_5");
        MonoSingleton<StaticUI>.Instance.isMapSidebarShowing = false;
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.FaceBookLoginedSuccessful, OnFBLogined);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.FaceBookNeedRefreshGift, GetGiftDate);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.DailySignStateChanged, OnDailySignStateChanged);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.FaceBookLoginedAndInfoLoadedSuccessful, FaceBookLoginedAndInfoLoadedSuccessful);
        if (FB.IsLoggedIn && AppFacade.Instance.GetFireBaseManager() != null) 
        {
            FireBaseGragh.RemoveListener(this, AppFacade.Instance.GetFireBaseManager().GetGiftPath());
        }
    }

    void GetGiftDate()
    {
        Debug.Log("+++ map_6");
        FireBaseGragh.GetJsonFormFirebaseData(string.Format("{0}/{1}", "androidGift", AppFacade.Instance.GetDataManager().FireBaseData.FBUserID), SetGiftData);
    }

    void SetGiftData(string result)
    {
        Debug.Log("+++ map_2");
        // A null or empty result stores an empty list, so the inbox flag goes off and Gifts is not
        // left holding stale entries.
        if (!string.IsNullOrEmpty(result) && result != string.Empty)
        {
            List<Gift> listGift = new List<Gift>();
            // The result is read as a JSON array of Gift; for example an array with two items
            // gives Count 2 and turns the inbox flag on.
            listGift = JsonConvert.DeserializeObject<List<Gift>>(result);
            AppFacade.Instance.GetDataManager().FireBaseData.Gifts = listGift;
            SetInboxTips(AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Count);
        }
        else
        {
            List<Gift> listGift = new List<Gift>();
            AppFacade.Instance.GetDataManager().FireBaseData.Gifts = listGift;
            SetInboxTips(AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Count);
        }
    }

    void OnFBLogined()
    {
        Debug.Log("+++ map_4");
        // Any one of the three login signals counts as logged in. In the else branch the inbox is
        // hidden at once, but Update re-shows it within a second if red_dot_open is true.
        if (FB.IsLoggedIn || AppFacade.Instance.GetDataManager().PlayerData.FbLogined || AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished)
        {
            SetInboxTips(AppFacade.Instance.GetDataManager().FireBaseData.Gifts.Count);
            for (int i = 0; i < FacebookNotLoginTips.Length; i++)
                FacebookNotLoginTips[i].SetActive(false);
        }
        else
        {
            InboxGameObject.SetActive(false);
        }
    }

    private void OnDailySignStateChanged()
    {
        DailySignTip.SetActive(DailySignController.isCanClaim());
    }

    /// <summary>
    /// Written only by SetInboxTips; Update applies it to InboxGameObject.
    /// </summary>
    private bool red_dot_open = false;
    void SetInboxTips(int num)
    {
        red_dot_open = (num > 0) ? true : false;
    }

    float timecd = 0f;
    void Update()
    {
        //按下返回键收回地图
        if (MonoSingleton<StaticUI>.Instance.isMapSidebarShowing && Input.GetKeyDown(KeyCode.Escape) && !isInShowing && !isInClosing)
            if (!DialogController.instance.IsDialogShowing())
                HidePanel();


        // Frame time accumulates until it reaches one second. The dot is then synced and the
        // counter reset to 0, dropping any leftover fraction.
        timecd += Time.deltaTime;
        if (timecd>=1f)
        {
            if (InboxGameObject.activeSelf != red_dot_open)
            {
                InboxGameObject.SetActive(red_dot_open);
            }
            timecd = 0;
        }
    }

    public void ClickButton(int i)
    {
        // Ids 3, 4 and 5 need server time; without it a toast is shown and the method returns
        // before the click sound.
        if (i == 3 || i == 4 || i == 5)
        {
            if (!ServerTimeReach)
            {
                Toast.instance.ShowMessage("No network connection detected,\n try again later.", 3f, ToastPositionEnum.middle, 38);
                return;
            }
        }
        Sound.instance.Play(Sound.Others.MainButton, 1f);
        // A button whose toggle is off opens its panel, unless a close is still running; clicking
        // the button of the open panel closes it instead.
        if (!SlideCaseButtonList[i].toggle)
        {
            if(!isInClosing)
                ShowPanel(i);
        }
        else
        {
            HidePanel();
        }
    }

    public void HidePanel()
    {
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
        // Waits 1.5 s, then removes the closed panel from the auto-show queue and opens the next
        // one if any.
        StartCoroutine(HidenPanelAndShowAnother());
        StartCoroutine(ShowSlider());
        BlockObj.SetActive(false);
        Animator.ResetTrigger("Show");
        Animator.SetTrigger("Hide");
        this.EventQuestWindow.Show();
        isInClosing = true;
        // The open panel's button is flipped back before the index is cleared below.
        if (_lastCaseIndex != -1)
        {
            SlideCaseButtonList[_lastCaseIndex].ChangeButtonStatus();
        }

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RubyBalanceSet, true, true);
        _lastCaseIndex = -1;
        // The timer destroys _tempPanel, the panel open at this moment, even if _currentPanel is
        // reassigned before it fires.
        _tempPanel = _currentPanel;
        // Fires 0.1 s before the hide clip ends; for a 0.5 s clip that is 0.4 s. It then clears
        // isInClosing, destroys the panel, restores the map alpha to 1 and marks the sidebar
        // hidden.
        Timer.Schedule(this, HideAnimation.length - 0.1f, () =>
        {
            isInClosing = false;
            Destroy(_tempPanel);
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.MapAlphaChange, 1.0f);
            MonoSingleton<StaticUI>.Instance.isMapSidebarShowing = false;
        });
        Sound.instance.Play(Sound.Others.PanelClose, 1f);
    }
    IEnumerator ShowSlider()
    {
        yield return new WaitForSeconds(0.3f);
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.SliderEventState, 0, false);
    }
    

    IEnumerator ShowOrCloseBanners(bool close)
    {
        yield return new WaitForSeconds(0.008f);
        if (close)
        {
            Log.Info("ShowOrCloseBanners");
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);
        }
            else
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
    }


    public void ShowPanel(int i)
    {
        Debug.Log("+++ map_2");
        // While ClickLayer is active (the forced daily sign is up), every ShowPanel call does
        // nothing.
        if (ClickLayer.activeSelf)
        {
            return;
        }
        // Ids 7 and 8 send slider state 1; every other id sends 0.
        if (i == 7 || i == 8)
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.SliderEventState, 1, true);
        }
        else
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.SliderEventState, 0, true);
        }
        BlockObj.SetActive(true);
        Animator.ResetTrigger("Hide");
        Animator.SetTrigger("Show");
        this.EventQuestWindow.Hidden();
        // Stopping the earlier coroutine ensures only the latest banner toggle runs.
        if (ShowOrCloseBanner != null)
        {
            StopCoroutine(ShowOrCloseBanner);
        }
        ShowOrCloseBanner = StartCoroutine(ShowOrCloseBanners(true));
        
        SlideCaseButtonList[i].ChangeButtonStatus();

        // Switching straight from one panel to another untoggles the old button and destroys the
        // old panel at once, without the hide animation. Opening from the closed state starts a
        // 0.5 s window in which Escape is ignored.
        if (_lastCaseIndex != -1)
        {
            SlideCaseButtonList[_lastCaseIndex].ChangeButtonStatus();
            Destroy(_currentPanel);
        }
        else
        {
            isInShowing = true;
            Timer.Schedule(this, 0.5f, () => { isInShowing = false; });
        }
        // The Facebook login panel replaces the requested one only for id 999 when none of the
        // three login signals is set; SetFrom passes it the requested id.
        if (!FB.IsLoggedIn && !AppFacade.Instance.GetDataManager().PlayerData.FbLogined && !AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished && i == 999)//需要进行facebook登陆 否则打开界面本身
        {
            if (FbLoginPanel)
            {
                _currentPanel = Instantiate(FbLoginPanel, SlideCase);
                _currentPanel.GetComponent<FBLoginPanel>().SetFrom(i);
                _currentPanel.GetComponent<FBLoginPanel>().SetNecessaryElement(this);
            }
        }
        else
        {

            // An empty prefab slot opens nothing, but the sidebar is still marked as shown with
            // index i.
            if (PanelPrefabList[i])
            {
                _currentPanel = Instantiate(PanelPrefabList[i], SlideCase);
                _currentPanel.GetComponent<BasePanel>().SetNecessaryElement(this);
            }
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RubyBalanceSet, false, true);
        }
        _lastCaseIndex = i;


        MonoSingleton<StaticUI>.Instance.isMapSidebarShowing = true;

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.MapAlphaChange, 0.0f);
        Sound.instance.Play(Sound.Others.PanelShow, 1f);
    }



    public void ServerTimeReachable(bool reach)
    {
        ServerTimeReach = reach;
    }

    /// <summary>
    /// While ClickLayer is active, the id is only queued and is opened later by
    /// HidenPanelAndShowAnother. Otherwise input is blocked and the id is opened now only if the
    /// queue was empty. For example, ids 2 then 5 on an empty queue show 2 and leave [2, 5]. Hiding
    /// 2 leaves [5] and shows 5; hiding 5 empties the queue and restores input.
    /// </summary>
    public void ShowPanelAndBanOthers(int id)
    {
        if (ClickLayer.activeSelf)
        {
            AutoShowPanelQueue.Enqueue(id);
        }
        else
        {
            CamGraphicRaycaster.enabled = false;
            if (AutoShowPanelQueue.Count > 0)
            {
                AutoShowPanelQueue.Enqueue(id);
            }
            else
            {
                AutoShowPanelQueue.Enqueue(id);
                ShowPanel(id);
            }
        }
        Log.Error(AutoShowPanelQueue.Count + "");
    }

    IEnumerator HidenPanelAndShowAnother()
    {
        yield return new WaitForSeconds(1.5f);
        // An empty queue means the panel was opened by hand, so input is simply restored.
        if (AutoShowPanelQueue.Count > 0)
        {
            // Dequeue drops the panel that just closed; Peek keeps the next id as head while it is
            // shown, so its own hide removes it.
            AutoShowPanelQueue.Dequeue();
            if (AutoShowPanelQueue.Count > 0)
            {
                CamGraphicRaycaster.enabled = false;
                int nextID = AutoShowPanelQueue.Peek();
                ShowPanel(nextID);
            }
            else
            {
                CamGraphicRaycaster.enabled = true;
            }
        }
        else
        {
            CamGraphicRaycaster.enabled = true;
        }
        Log.Error("HidenPanelAndShowAnother:" + AutoShowPanelQueue.Count);

    }

    IEnumerator ForceShowDailySign()
    {
        yield return new WaitForSeconds(1.5f);
        // Without a MapActivityCanvas in the scene, the map guide counts as not showing.
        var map = UnityEngine.Object.FindObjectOfType<MapActivityCanvas>();
        bool gudingStatus = false;
        if (map)
        {
            gudingStatus = map.MapSceneGuidIsShowing;
        }
        // If any guide is showing, a back-button event is fired instead of opening the daily sign.
        if (gudingStatus || AppFacade.Instance.GetDataManager().ProcessData.Show13UserGuid || CUtils.Is13LevelAndShowGUid())
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.AndroidBackButtonPressed);
        }
        else
        {
            // Queued as head so its hide advances the queue. ClickLayer then blocks ShowPanel, and
            // ShowPanelAndBanOthers only queues, until ClickLayerClickOn runs.
            AutoShowPanelQueue.Enqueue(6);
            ShowPanel(6);
            ClickLayer.SetActive(true);
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Turns ClickLayer off before hiding so that the queue advance 1.5 s later can call ShowPanel
    /// again.
    /// </summary>
    public void ClickLayerClickOn()
    {
        ClickLayer.gameObject.SetActive(false);
        HidePanel();
    }
}
