/*
 * Mirrors the combo dialog for ActivityEnum.Level. Start subscribes ShowTime to MapSlideButton's
 * Level timer and hides the daily-sign particles. Close unsubscribes, invokes ondialogclosed and
 * shows the particles again. ClickGo runs DialogGoToScene, closes through the base class,
 * unsubscribes, hides the Level panel and reports a click with 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityLevelDialog:Dialog
{
    public Text TimeText;
    MapSlideButton mapslideButton;
    protected override void Start()
    {
        base.Start();

        mapslideButton = FindObjectOfType<MapSlideButton>() ;
        // Start, Close and ClickGo all use mapslideButton without a null check, so a
        // MapSlideButton must exist in the scene when this dialog opens.
        mapslideButton.AddAction(ActivityEnum.Level,ShowTime, true);
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.DailySignParticleSystemVisible, false);
    }
    private void ShowTime(string time)
    {
        if (TimeText)
        {
            TimeText.text = time;
        }
    }
    public override void Close()
    {
        base.Close();
        mapslideButton.AddAction(ActivityEnum.Level, ShowTime,false);
        if (dialogData!=null&&dialogData.ondialogclosed!=null)
        {
            dialogData.ondialogclosed();
        }
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.DailySignParticleSystemVisible, true);
    }
    public void ClickGo()
    {
      
        if (dialogData!=null && dialogData.DialogGoToScene!=null)
        {
            dialogData.DialogGoToScene();
        }
        // base.Close is used here, so ondialogclosed is not run and the particle event is not
        // raised on the Go path.
        base.Close();
        mapslideButton.AddAction(ActivityEnum.Level, ShowTime, false);
        MapActivityCanvas mapActivityCanvas = FindObjectOfType<MapActivityCanvas>();
        if (mapActivityCanvas != null)
        {
            mapActivityCanvas.ShowPanel(ActivityEnum.Level, false);
        }
        ReportDataManager.PlayerClickDesDialogGo(2);
    }
    public void CloseActivityDialog() {
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ActivitysRewardDialogClose);
    }
}
