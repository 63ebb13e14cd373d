/*
 * Drives the settings panel, which slides its content in and out horizontally. Start subscribes to
 * scene loads and runs a coroutine that waits for the first frame to end. It then measures the
 * content and panel widths, puts the content at the hidden position, and sets up the rate button,
 * console entry and version text; ShowOrHide depends on those widths. ShowOrHide tweens the
 * content between two X positions, switches the canvas alpha and the mask's raycast blocking, and
 * broadcasts OnSettingSlideShow. The scene-load handler picks the bottom button's sprite for each
 * scene, and BottomButtonClick treats a null sprite as nothing to do.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using EventUtil;
using TalvoZa;
using Facebook.Unity;


/// <summary>
/// 设置面板控制脚本
/// </summary>
public class SettingPanel : BasePanel {

	public GameObject RestoreButton;
	public Image bottomButtonFatherImage;
	public Image bottomButtonImage;
	public Sprite backSprite;
	public Sprite homeSprite;
	public Sprite logoSprite;

	public Button bottomButton;

	public GameObject close_Iphonex;


	public GameObject content;          // 滑动框的 content
    private Tweener moveTweener;        // 平移动画
    private float childContentWidth;    // content 的宽度
    private float currentPanelWidth;    // 面板的宽度

    public Image OverMask;              // 遮罩
    public CanvasGroup canvasGroup;

    private bool isShowing;             // 是否显示
    private bool isAnimPlaying;         // 滑动框动画是否正在播放

    /// <summary>
    /// 是否开启控制台..
    /// </summary>
    public GameObject ConsoleEntryGameObject;

    /// <summary>
    /// 版本号文本
    /// </summary>
    public Text VersionText;
    public GameObject EmailGift;
    /// <summary>
    /// 表示评分按钮，是受配置影响的。
    /// </summary>
    public GameObject rateButton;

	public Transform tittle;
	public Transform button_team;
	public Transform bottom_Button;

	public Transform buttonlist;


    public override void Start() {
        base.Start();
        // Subscribes so that every later scene load re-picks the bottom button's sprite and
        // visibility.
        SceneManager.sceneLoaded += OnSceneWasLoaded;
        StartCoroutine(InitSettingPanel());
    }

	void InitView(){
		//如果为x的话需要做动画修改
		if (CUtils.IsIphoneX()) {
			// Zero-duration blendable moves apply these offsets instantly, added to the current
			// local positions instead of replacing them.
			tittle.DOBlendableLocalMoveBy (new Vector3 (0, 130, 0), 0F);
			button_team.DOBlendableLocalMoveBy (new Vector3 (0, -30, 0), 0F);
			bottom_Button.DOBlendableLocalMoveBy (new Vector3 (0, -60, 0), 0F);
			buttonlist.DOBlendableLocalMoveBy (new Vector3 (0, 40, 0), 0F);
		}
	}

    /// <summary>
    /// 初始化设置界面
    /// </summary>
    private IEnumerator InitSettingPanel() {
        // Waits until the end of the first frame so layout has run before the rect widths are
        // read.
        yield return new WaitForEndOfFrame();
        childContentWidth = content.GetComponent<RectTransform>().rect.width;
        currentPanelWidth = GetComponent<RectTransform>().rect.width;

        // Hidden position is (-content - panel) / 2, e.g. content 600 and panel 1000 give -800,
        // one content width left of the shown position -200 used in ShowOrHide.
        content.transform.localPosition = new Vector3((-childContentWidth - currentPanelWidth) / 2, content.transform.localPosition.y, content.transform.localPosition.z);
        isShowing = false;

		InitView ();

        UserConfigData configData = AppFacade.Instance.GetDataManager().BusinessData.ConfigData;

        // The rate button is hidden only when the config and its rate-dialog entry both exist and
        // IsShown is false; a missing config leaves it visible.
        if (configData != null && configData.ConfigRateDialog != null && !configData.ConfigRateDialog.IsShown) {
            rateButton.SetActive(false);
        } else {
            rateButton.SetActive(true);
        }

        CheckOpenConsole();
        SetVersion();
    }

    /// <summary>
    /// 是否正在显示
    /// </summary>
    public bool IsShowing()
    {
        return isShowing;
    }
    public bool IsAnimPlaying()
    {
        return isAnimPlaying;
    }
    public void ClickSelectHowToPlay()
    {
        DialogController.instance.ShowDialog(DialogType.SelectHowToPlayDialog, null);
    }
    /// <summary>
    /// 是否开启控制台..
    /// </summary>
    private void CheckOpenConsole()
    {
        // The console entry is visible only when ConsoleManager reports a non-release app.
        ConsoleEntryGameObject.SetActive(!ConsoleManager._instacne.AppIsRelease);
    }

    /// <summary>
    /// 设置版本号.
    /// </summary>
    private void SetVersion()
    {
        VersionText.text = string.Format("version {0}", IronSourceAgent.GetVersionId());
    }
    private void CheckButtonsStats()
    {
    }

    public void ClickCommondButton()
    {
        DialogController.instance.ShowDialog(DialogType.ConsoleDialog, null);
    }
    /// <summary>
    /// 当场景加载完的时候调用
    /// </summary>
    private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        // Reads the active scene's name, not the scene argument. On Login the sprite is cleared,
        // which BottomButtonClick takes as its signal to do nothing.
        switch (SceneManager.GetActiveScene().name)
        {
            case "Map":
                bottomButtonFatherImage.enabled = true;
                bottomButtonImage.SetColorAlpha(1);
                bottomButtonImage.sprite = homeSprite;
                break;
            case "Login":
                bottomButtonFatherImage.enabled = false;
                bottomButtonImage.SetColorAlpha(0);
                bottomButtonImage.sprite = null;
                break;
            default:
                bottomButtonFatherImage.enabled = true;
                bottomButtonImage.SetColorAlpha(1);
                bottomButtonImage.sprite = backSprite;
                break;
        }
    }

    /// <summary>
    /// 关闭或打开设置面板
    /// </summary>
    /// <param name="showOrHide">true :打开，false : 关闭。</param>
    /// <param name="immediate">是否立即完成</param>
    public void ShowOrHide(bool showOrHide,bool immediate=false) {

        // The event fires first, on every call, with the requested state, even when the call ends
        // up in the hide branch.
        EventDispatcher.TriggerEvent(GlobalEvents.OnSettingSlideShow, showOrHide); // ← 设置面板滑出和关闭的事件

        // Kill(false) stops an unfinished slide where it is, without jumping to its end or running
        // its OnComplete, so the new tween starts from the current position.
        if (moveTweener != null && moveTweener.IsPlaying()) {
            moveTweener.Kill(false);
        }

        // A show request while already showing falls through to the hide branch.
        if (showOrHide && !isShowing) {
            if ( EmailGift != null ){
                // The email gift entry's visibility is re-read from the email manager on each
                // show.
                EmailGift.SetActive(AppFacade.Instance.GetEmailGatherManager().IsEnable());
            }
            if (immediate) {
                content.transform.localPosition = new Vector3((childContentWidth - currentPanelWidth) / 2, content.transform.localPosition.y, content.transform.localPosition.z);
                isShowing = true;
            } else {
                isAnimPlaying = true;
                // isShowing is set at once, so IsShowing reports true while the slide-in is still
                // running; IsAnimPlaying covers the animation.
                moveTweener = content.transform.DOLocalMoveX((childContentWidth - currentPanelWidth) / 2, 0.5f).OnComplete(() => {
                    isAnimPlaying = false;
                });
                isShowing = true;
            }
            // Alpha and mask input blocking switch on immediately for both immediate and animated
            // shows.
            canvasGroup.alpha = 1f;
            OverMask.raycastTarget = true;
            Sound.instance.Play(Sound.Others.PanelShow);
        } else {
            if (immediate) {
                // The hidden X is the shown X minus one content width, the same spot the init
                // coroutine used.
                content.transform.localPosition = new Vector3((childContentWidth - currentPanelWidth) / 2 - childContentWidth, content.transform.localPosition.y, content.transform.localPosition.z);
                canvasGroup.alpha = 0f;
                isShowing = false;
            } else {
                isAnimPlaying = true;
                // For an animated hide, isShowing and alpha change only when the tween completes,
                // so the panel stays visible while it slides out.
                moveTweener = content.transform.DOLocalMoveX((childContentWidth - currentPanelWidth) / 2 - childContentWidth, 0.5f).OnComplete(() => {
                    isAnimPlaying = false;
                    isShowing = false;
                    canvasGroup.alpha = 0f;
                });
            }
            // The mask stops catching raycasts at once, even while the slide-out is still playing.
            OverMask.raycastTarget = false;
            Sound.instance.Play(Sound.Others.PanelClose);
        }

        // The version text is refreshed on every show or hide.
        SetVersion();
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void CloseSetting()
    {
        ShowOrHide(false);
    }
    public void SettingClose()
    {
        // Only broadcasts the closed state; the content does not move and isShowing is unchanged.
        EventDispatcher.TriggerEvent(GlobalEvents.OnSettingSlideShow, false);
    }
    #region Button Click
    public void OnClickShop()
    {
        Debug.Log("+++ OnClickShop");
        // Broadcasts the closed state before the shop replaces the current dialog.
        EventDispatcher.TriggerEvent(GlobalEvents.OnSettingSlideShow, false);
        DialogController.instance.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT);
    }

    public void OnClickEmail()
    {
        Debug.Log("+++ OnClickEmail");
    }

    public void OnClickFaceBook()
    {
        AppFacade.Instance.GetFaceBookManager().OnLoginClick();
    }

    public void OnClickRate()
    {
        Debug.Log("+++ OnClickRate");
    }
    public void RestoreButtonClick()
    {
        // Hides the panel and clears PlayerClickShopItem before asking the purchaser manager to
        // restore purchases.
        ShowOrHide(false);
        AppFacade.Instance.GetDataManager().ProcessData.PlayerClickShopItem = false;
        AppFacade.Instance.GetPurchaserManager().RestorePurchases();
    }
    public void BottomButtonClick()
    {
        // A null sprite is set only for the Login scene, where this button has no destination.
        if (bottomButtonImage.sprite == null)
        {
            return;
        }
        StaticUI.Instance.ShowSetting(false, true);
        // Map goes back to Login and both play scenes go to Map; any other scene gets only the
        // ShowSetting call above.
        switch (SceneManager.GetActiveScene().name)
        {
            case "Map":
                AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Login");
                break;
            case "PlayScene":
            case "DailyGameScene":
                // Only daily mode sets IntoMapShowDailyPanel before Map is loaded.
                if (AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Daily)
                {
                    AppFacade.Instance.GetDataManager().ProcessData.IntoMapShowDailyPanel = true;
                }
                AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Map");
                break;
        }
    }

    /// <summary>
    /// 「设置」点击「Email」按钮打开邮件窗口
    /// </summary>
    public void EmailGiftClick()
    {
        Debug.Log("+++ EmaliGift");
        AppFacade.Instance.GetEmailGatherManager().ShowPanel();
    }

    #endregion
}
