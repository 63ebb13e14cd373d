/*
 * Runs the combo-activity dialog. On Start it registers ShowTime with the scene's MapSlideButton,
 * so countdown strings for ActivityEnum.Combo land in TimeText, and it raises
 * DailySignParticleSystemVisible with false. Close and ClickGo both unregister that callback by
 * calling AddAction with false. Close also runs the dialog's closed callback and raises the
 * particle event again with true. ClickGo instead runs DialogGoToScene first, hides the Combo
 * panel and reports a click with 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class ActivityCombDialog : Dialog
{
    public Text TimeText;

    MapSlideButton mapslideButton;
    protected override void Start()
    {
        base.Start();

        mapslideButton = FindObjectOfType<MapSlideButton>();
        // The null check lets the dialog open in scenes without a MapSlideButton; Close and
        // ClickGo repeat it before unregistering.
        if (mapslideButton)
        {
          mapslideButton.AddAction(ActivityEnum.Combo, ShowTime, true);
        }  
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
        if (mapslideButton)
        {
            mapslideButton.AddAction(ActivityEnum.Combo, ShowTime, false);
        }
        // dialogData may be absent, so both it and its callback are checked before the call.
        if (dialogData != null && dialogData.ondialogclosed != null)
        {
            dialogData.ondialogclosed();
        }
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.DailySignParticleSystemVisible, true);
    }
    public void ClickGo()
    {
        
        if (dialogData != null && dialogData.DialogGoToScene != null)
        {
            dialogData.DialogGoToScene();
        }
        // Calling base.Close instead of the override skips ondialogclosed and leaves the particle
        // event unraised on this path.
        base.Close();
        if (mapslideButton)
        {
            mapslideButton.AddAction(ActivityEnum.Combo, ShowTime, false);
        }
        MapActivityCanvas mapActivityCanvas = FindObjectOfType<MapActivityCanvas>();
        if (mapActivityCanvas != null)
        {
            mapActivityCanvas.ShowPanel(ActivityEnum.Combo, false);
        }
        ReportDataManager.PlayerClickDesDialogGo(0);
    }
    public void CloseActivityDialog()
    {
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ActivitysRewardDialogClose);
    }
}
