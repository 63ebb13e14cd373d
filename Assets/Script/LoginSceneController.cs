/*
 * Sets up the Login scene. On iPhone X it shifts the marked transforms down, and it always hides
 * the version label. It runs the data sync's app-start step only when Main has flagged this as the
 * first Login load, and then opens the Facebook sign-in and promote dialogs. The Play button loads
 * the Map scene asynchronously. Promote dialogs can also be opened by the ShowPromoteDialog event,
 * and isShowPromoteDialog stops _CheckToShowDialog from opening them a second time in Start.
 */
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine;
using EventUtil;
public class LoginSceneController : MonoBehaviour
{
    public UnityEngine.UI.Text VersionText;

    private bool isShowPromoteDialog = false;

    private bool isDailyRewardShowing = false;

    public Transform[] IphonexTransforms;
    // Use this for initialization
    void Start()
    {
        ReViewIphoneX();
        EventDispatcher.AddEventListener(GlobalEvents.ShowPromoteDialog, OnShowPromoteDialog);
        if (VersionText)
        {
            VersionText.gameObject.SetActive(false);
        }

        // Main sets this flag when it sends startup to Login, and it is cleared at the end of
        // Start, so later returns to Login skip the sync start step.
        if (AppFacade.Instance.GetDataManager().ProcessData.FirstLoadLoginScene)
        {

            AppFacade.Instance.GetDataSyncManager().OnAppStart();
        }

        _CheckToShowDialog();

        AppFacade.Instance.GetDataManager().ProcessData.FirstLoadLoginScene = false;
    }

    void ReViewIphoneX()
    {
        if (CUtils.IsIphoneX())
        {
            foreach (Transform transform in IphonexTransforms)
            {
                // A duration of 0 applies the 45-unit downward shift at once; the blendable move
                // adds to the current position instead of overwriting it.
                transform.DOBlendableLocalMoveBy(new Vector3(0, -45, 0), 0);
            }
        }
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.ShowPromoteDialog, OnShowPromoteDialog);
    }

    //点击开始游戏按钮
    public void ClickPlayButton()
    {
        ReportDataManager.HomeGamePlay();
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Map");
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    void OnShowPromoteDialog()
    {

        if (!isDailyRewardShowing)
        {
            PromoteController.Instance.ShowPromoteDialog();
            PromoteController.Instance.ShowClaimFreeHintDialog();
            isShowPromoteDialog = true;
        }
        else
        {
            isShowPromoteDialog = false;
        }
    }

    public void ShowScoreDialog()
    {
        DialogController.instance.ShowDialog(DialogType.ShareScoreDialog);
    }


    void _CheckToShowDialog()
    {
        _CheckToShowFbSignDisloag();

        if (!isShowPromoteDialog)
        {
            PromoteController.Instance.ShowPromoteDialog();
            PromoteController.Instance.ShowClaimFreeHintDialog();
            isShowPromoteDialog = true;
        }
    }

    void _CheckToShowFbSignDisloag()
    {
        // Three conditions must hold: at least 2 days reported by CUtils, the Facebook login gift
        // not yet taken, and the panel allowed by CUtils.
        if (CUtils.GetDays() >= 2 && !CPlayerPrefs.GetBool("GetFacebookLoginGift", false) && CUtils.GetFacebookPanelCanShow())
        {

            DialogController.instance.ShowDialog(DialogType.FBSignIn);
        }
    }

}
