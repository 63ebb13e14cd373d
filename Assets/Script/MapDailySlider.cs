/*
 * Slides the daily panel's content in from off-screen and back out with DOTween, and can open it
 * on entering the map. Opening requires unlock level 22. While the panel is open, the map view and
 * map world are hidden and the banner is hidden. Start positions the content after layout,
 * consumes the one-shot ProcessData flags that may open the panel, and checks whether to show the
 * daily guide. The StaticUI isMapDailyShowing flag and isAnimPlaying together decide when Escape
 * may close the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EventUtil;

/// <summary>
/// 地图界面每日面板脚本
/// </summary>
public class MapDailySlider : MonoBehaviour
{
    public Transform content;//每日面板内容
    public MapView mapView;
    public MapWorld MapWorld;//控制地图世界

    private float childContentWidth;//内容宽度
    private float currentPanelWidth;//当前面板宽度,目前跟内容一样宽
    private float targetMovePositionX;//目标位置

    private Tweener MoveInOutTweener;

    public GameObject MapDailyGuid;

    private bool isAnimPlaying = false;//是否正在播放动画

    /// <summary>
    /// 初始化位置
    /// </summary>
    /// <returns></returns>
    IEnumerator InitDailyPanelPosition()
    {
        // Waits for the end of the frame so that layout has set both rect widths before they are
        // read.
        yield return new WaitForEndOfFrame();
        childContentWidth = content.GetComponent<RectTransform>().rect.width;//child content宽度
        currentPanelWidth = this.GetComponent<RectTransform>().rect.width; //当前parent宽度   
        // Example: content 800 wide and panel 800 wide give 800; with centred pivots the content's
        // left edge then sits on the panel's right edge, fully outside.
        targetMovePositionX = (childContentWidth + currentPanelWidth) / 2; //要移动到的目标点

        //初始位置放到屏幕外面
        content.localPosition = new Vector3(targetMovePositionX, content.localPosition.y, content.localPosition.z);

    }

    /// <summary>
    /// 进入地图背面展示
    /// </summary>
    /// <param name="showOrDisable"></param>
    private void DoMoveShowOrDisable(bool showOrDisable)
    {
        // Stops any slide still running so two tweens never drive the x position at once.
        if (MoveInOutTweener != null)
        {
            MoveInOutTweener.Kill();
        }
        isAnimPlaying = true;
        if (showOrDisable)
        {
            // The showing flag is set at once, but it is cleared only when the slide-out
            // completes.
            MonoSingleton<StaticUI>.Instance.isMapDailyShowing = true;
            content.gameObject.SetActive(true);
            MoveInOutTweener = content.DOLocalMoveX(0, 0.8f).OnComplete(() =>
            {
                isAnimPlaying = false;
            });
        }
        else
        {
            // The content stays active while it slides out and is deactivated only in the
            // completion callback.
            MoveInOutTweener = content.DOLocalMoveX(targetMovePositionX, 0.8f).OnComplete(() =>
            {
                isAnimPlaying = false;
                MonoSingleton<StaticUI>.Instance.isMapDailyShowing = false;
                content.gameObject.SetActive(false);
            });
        }

    }

    /// <summary>
    /// 显示每日面板
    /// </summary>
    public void ShowDailyPanel()
    {
        // Below level 22 only a toast is shown, and nothing moves.
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel < 22)
        {
            //22级解锁
            Toast.instance.ShowMessage(Language.Get("Guide_DailyUnlock"), 2.5f, ToastPositionEnum.high, 32);
            return;
        }
        //移动到每日界面
        DoMoveShowOrDisable(true);
        //mapView页面
        mapView.HandleShouldHide(false, 0f);
        //隐藏地图场景
        MapWorld.ShowOrHidenMap(false);
        //播放日程面板弹出声音
        Sound.instance.Play(Sound.Others.PanelShow);

        // The banner is hidden after a 0.01 s wait rather than in this frame.
        StartCoroutine(hideBanenr());
    }
    IEnumerator hideBanenr()
    {
        yield return new WaitForSeconds(0.01f);
        EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);

    }
    public void CloseDailyPanel()
    {
        TalvoZa.Log.Info("CloseDailyPanel");
        //移出每日界面
        DoMoveShowOrDisable(false);
        //mapview页面
        mapView.HandleShouldHide(true);
        //显示地图
        MapWorld.ShowOrHidenMap(true);

        //播放日程面板弹出声音
        Sound.instance.Play(Sound.Others.PanelShow);
        EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
    }

    void Start()
    {
        StartCoroutine(InitDailyPanelPosition());
        StartCoroutine(DoFlyStarAnim());
        StartCoroutine(IntoMapShowDailyPanel());
        CheckMapDailyGuid();
    }

    /// <summary>
    /// 进入地图，展示每日面板
    /// </summary>
    /// <returns></returns>
    IEnumerator IntoMapShowDailyPanel()
    {
        yield return new WaitForEndOfFrame();
        // The flag is reset before showing, so the panel opens once per request.
        if (AppFacade.Instance.GetDataManager().ProcessData.IntoMapShowDailyPanel)
        {
            AppFacade.Instance.GetDataManager().ProcessData.IntoMapShowDailyPanel = false;
            ShowDailyPanel();
        }
    }

    /// <summary>
    /// 处理收集星星动画
    /// </summary>
    /// <returns></returns>
    IEnumerator DoFlyStarAnim()
    {
        // -1 means nothing pending. 0 opens the panel. 1 to 3 play the star effect with that count
        // first. Any other value does nothing.
        switch (AppFacade.Instance.GetDataManager().ProcessData.dailyGetStar)
        {
            case -1:
                break;
            case 0:     //没有获得星星
                ShowDailyPanel();
                break;
            case 1:     //获得了1，2，3星
            case 2:
            case 3:
                DailySelectController.instance.DoGetStarEffect(AppFacade.Instance.GetDataManager().ProcessData.dailyGetStar);
                ShowDailyPanel();
                break;
        }
        yield return new WaitForEndOfFrame();
        // Reset after the end of the frame, so the star result is handled only once.
        AppFacade.Instance.GetDataManager().ProcessData.dailyGetStar = -1;

    }

    private void CheckMapDailyGuid()
    {

        // The guide appears only if it has not been shown, the level is at least 22 and the
        // default language code is "EN".
        if (!AppFacade.Instance.GetDataManager().PlayerData.MapDailyGuidIsShowed
         && AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel >= 22
         && Language.settings.defaultLangCode == "EN")
        {
            MapDailyGuid.SetActive(true);
            EventDispatcher.TriggerEvent(GlobalEvents.MapSceneDailyShow, true);
            MonoSingleton<StaticUI>.Instance.isUserGuideShowing = true;
        }

    }

    void Update()
    {
        // Escape closes the panel only while it is flagged as showing, no slide is running and no
        // dialog is open.
        if (MonoSingleton<StaticUI>.Instance.isMapDailyShowing
            && Input.GetKeyDown(KeyCode.Escape) && !isAnimPlaying && !DialogController.instance.IsDialogShowing())
        {
            CloseDailyPanel();
        }

    }
    public void ClickHelp()
    {
        DialogController.instance.ShowDialog(DialogType.SpecialLevelDialog, DialogShow.STACK);
    }
}
