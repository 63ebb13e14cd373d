/*
 * Drives one activity entry on the map. SetInfo records its activity type and hands its TimeText
 * to the shared activity data under the matching Combo, Coin or Level slot, and OnDestroy clears
 * that slot again. While alive, it toggles an effect object on ActivityPanelShow events,
 * subscribing in Start and unsubscribing in OnDestroy. ClickGo opens the activity panel only when
 * the time server is reachable and the data the type needs exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnLineActivityItem : MonoBehaviour {

    /// <summary>
    /// Set only by SetInfo; OnDestroy reads it to know which shared slot to clear.
    /// </summary>
    ActivityEnum type;
    public Text TimeText;

    public GameObject effect;
    // Use this for initialization
    void Start () {
        EventUtil.EventDispatcher.AddEventListener<bool>(GlobalEvents.ActivityPanelShow, ShowEffect);
    }
    private void ShowEffect(bool show)
    {
        // The effect reference is optional, so events are ignored when it is unassigned.
        if (effect)
        {
            effect.SetActive(show);
        }
    }

    private void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener<bool>(GlobalEvents.ActivityPanelShow, ShowEffect);
        // Clears only the slot matching this item's type so the shared activity data keeps no
        // reference to this destroyed Text.
        switch (type)
        {
            case ActivityEnum.Combo:
                AppFacade.Instance.GetDataManager().CurrentActivityData.CombText = null;
                break;
            case ActivityEnum.Coin:
                AppFacade.Instance.GetDataManager().CurrentActivityData.CoinText = null;
                break;
            case ActivityEnum.Level:
                AppFacade.Instance.GetDataManager().CurrentActivityData.LevelText = null;
                break;

            default:
                break;
        }
    }
    public void SetInfo(ActivityEnum type)
    {
        this.type = type;
        switch (type)
        {
            case ActivityEnum.Combo:
                AppFacade.Instance.GetDataManager().CurrentActivityData.CombText = TimeText;

                break;
            case ActivityEnum.Coin:
                AppFacade.Instance.GetDataManager().CurrentActivityData.CoinText = TimeText;
                break;
            case ActivityEnum.Level:
                AppFacade.Instance.GetDataManager().CurrentActivityData.LevelText = TimeText;
                break;

            default:
                break;
        }
    }
    public void ClickGo()
    {

        Sound.instance.PlayButton(Sound.Button.Default);
        // Both checks show the same no-network toast and return before the panel is opened or the
        // click is reported.
        if (!AppFacade.Instance.GetDataManager().ProcessData.TimeServerReachAble)
        {
            Toast.instance.ShowMessage("No network connection detected,\n try again later.", 3f,ToastPositionEnum.middle,38);
            return;
        }


        if (CUtils.GetNecessaryData(type) == null)
        {
            Toast.instance.ShowMessage("No network connection detected,\n try again later.", 3f, ToastPositionEnum.middle,38);
            return;
        }

        TalvoZa.Log.Info("Type:" + type.ToString());
        // Looks up the canvas at click time. When none is in the scene, the panel is skipped but
        // the click is still reported.
        MapActivityCanvas ac = FindObjectOfType<MapActivityCanvas>();
        if (ac)
        {
            ac.ShowPanel(type, false);
        }

        ReportDataManager.PlayerClickPlay((int)type);
    }
    private void OnBecameInvisible()
    {
        TalvoZa.Log.Info("OnBecameInvisible");
    }

    private void OnBecameVisible()
    {
        TalvoZa.Log.Info("OnBecameVisible");
    }

   
}
