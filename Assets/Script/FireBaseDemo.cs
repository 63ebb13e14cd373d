/*
 * A sample IFireBaseListener that only logs each database callback it receives; on Start it reads
 * one fixed database path as raw JSON through FireBaseGragh and logs the result, and OnClick sends
 * a gift through the Firebase manager.
 */
using Firebase.Database;
using UnityEngine;

public class FireBaseDemo : MonoBehaviour, IFireBaseListener
{
    public void OnValueChanged(object sender, ValueChangedEventArgs e)
    {
        TalvoZa.Log.Info("OnValueChanged" + e.Snapshot.GetRawJsonValue());
    }

    public void OnChildAdded(object sender, ChildChangedEventArgs e)
    {
        TalvoZa.Log.Info("OnChildAdded");
    }

    public void OnChildChanged(object sender, ChildChangedEventArgs e)
    {
        TalvoZa.Log.Info("OnChildChanged");
    }

    public void OnChildRemoved(object sender, ChildChangedEventArgs e)
    {
        TalvoZa.Log.Info("OnChildRemoved");
    }

    public void OnChildMoved(object sender, ChildChangedEventArgs e)
    {
        TalvoZa.Log.Info("OnChildMoved");
    }

    public void OnClick()
    {
        AppFacade.Instance.GetFireBaseManager().SendNormalGift("121", "1",null);

    }

    private void Start()
    {
        // The string passed here is only a tag prefixed to the logged JSON; the read needs
        // FireBaseGragh.data to be set already.
        callback("11111");;
    }

    private void callback(string result)
    {
        FireBaseGragh.GetJsonFormFirebaseData("UserInfo/100000000000001", (string obj) =>
        {
            TalvoZa.Log.Info(result + "-result:" + obj);
            return;
        });
    }

    public void Awake()
    {
        Debug.Log("+++ firebase2");
    }
}
