/*
 * Watches the user's synced record through SynchroScript and, when a snapshot reports no data,
 * serializes the current LevelData to JSON and creates the user under its UserId.
 */
using Firebase.Database;
using Newtonsoft.Json;
using System;

public class ReportScript
{
    private static bool addSelf;
    private static EventHandler<ValueChangedEventArgs> onValueChange;
    public static void UpLoadData()
    {
        if (onValueChange == null)
        {
            // Built once and reused, so repeated UpLoadData calls pass the same delegate instance.
            onValueChange = new EventHandler<ValueChangedEventArgs>(ValueChange);
        }
        SynchroScript.OnValueChanged(onValueChange);
    }
    private static void ValueChange(object sender, ValueChangedEventArgs values)
    { 
        if (!values.Snapshot.Exists)
        {
            AddSelfDataToFirebase();
        }
    }
    public static void AddSelfDataToFirebase()
    {
        if (addSelf)
        {
            return;
        }
        // Set before the create call, so the record is created at most once per run even if later
        // snapshots still report no data.
        addSelf = true;
        string json = JsonConvert.SerializeObject(AppFacade.Instance.GetDataManager().LevelData);
        TalvoZa.Log.Info(json);
        SynchroScript.CreatUser(AppFacade.Instance.GetDataManager().LevelData.UserId, json);
    }
}
