/*
 * Shows the coin activity's description dialog, whose time label is filled by a callback
 * registered with the map slide button. While it is open, the daily sign particles and today star
 * are hidden through the DailySignParticleSystemVisible event. Close and ClickGo both drop the
 * time callback, but only Close runs the ondialogclosed hook and shows the particles again.
 */
using UnityEngine;
using EventUtil;
using UnityEngine.UI;

public class ActivityCoinDesDialog : Dialog
{
    private MapSlideButton mapslideButton;
    public Text TimeText;



    protected override void Start()
    {
        base.Start();
        // Start assumes a MapSlideButton exists in the scene, and Close and ClickGo reuse this
        // reference.
        this.mapslideButton = FindObjectOfType<MapSlideButton>();
        this.mapslideButton.AddAction(ActivityEnum.Coin, ShowTime, true);
        
        EventDispatcher.TriggerEvent(GlobalEvents.DailySignParticleSystemVisible, false);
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
        mapslideButton.AddAction(ActivityEnum.Coin,ShowTime,false);
        if (dialogData != null && dialogData.ondialogclosed != null){
            dialogData.ondialogclosed();
        }


        EventDispatcher.TriggerEvent(GlobalEvents.DailySignParticleSystemVisible, true);
    }

    //活动送金币的活动入口
    public void ClickGo()
    {

        
        if (dialogData != null && dialogData.DialogGoToScene != null){
            dialogData.DialogGoToScene();
        }
        // base.Close is called here rather than Close, so ondialogclosed is not invoked and the
        // particle-visible event is not sent again.
        base.Close();
        mapslideButton.AddAction(ActivityEnum.Coin, ShowTime, false);
        MapActivityCanvas mapActivity = FindObjectOfType<MapActivityCanvas>();
        if(mapActivity != null){
            mapActivity.ShowPanel(ActivityEnum.Coin,false);
        }

        ReportDataManager.PlayerClickDesDialogGo(1);
    }
    public void CloseActivityDialog()
    {
        EventDispatcher.TriggerEvent(GlobalEvents.ActivitysRewardDialogClose);
    }
}
