/*
 * Static wrappers over Firebase Realtime Database for per-user data kept under a root node,
 * UserData by default, keyed by user id. The write methods return the SDK's Task so callers can
 * await or chain them. Reads report back through a callback. The write and read methods go through
 * FireBaseGragh.data, while the listener methods attach caller handlers through
 * FirebaseDatabase.DefaultInstance.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Firebase.Database;


public class SynchroScript
{
    public static void Init()
    {
        FireBaseGragh.Init();
    }

    public static Task CreatUser(string userID,string json,string dataroot="UserData")
    {
        // Overwrites the whole node at dataroot/userID with the raw JSON string.
        return FireBaseGragh.data.RootReference.Child(dataroot).Child(userID).SetRawJsonValueAsync(json);
    }

    public static Task ChangeUserValue(string userID,string ValueID,string value, string dataroot = "UserData")
    {
        // Replaces a single child with a string value, whatever type was stored there before.
        return FireBaseGragh.data.RootReference.Child(dataroot).Child(userID).Child(ValueID).SetValueAsync(value);
    }

    /// <summary>
    /// 要修改这个玩家下的属性
    /// </summary>
    /// <param name="userID">玩家ID</param>
    /// <param name="valueDictionary">属性字典</param>
    public static Task ChangeUserValues(string userID,Dictionary<string,object> valueDictionary, string dataroot = "UserData")
    {
        // Merges only the listed keys into the user's node and leaves its other children
        // untouched.
        return FireBaseGragh.data.RootReference.Child(dataroot).Child(userID).UpdateChildrenAsync(valueDictionary);
    }

    public static void DownLoadString(string userID, Action<bool,DataSnapshot> taskAction)
    {
        // The path is always under UserData, since this method has no dataroot parameter. A
        // ContinueWith without a scheduler can run the callback off Unity's main thread.
        FireBaseGragh.data.GetReference("UserData/" + userID).GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                taskAction(false, null);
            }
            else if (task.IsCompleted)
            {
                //其他执行
                DataSnapshot snapshot = task.Result;
                taskAction(true, snapshot);
            }
        });
    }

    public static void OnValueChanged(EventHandler<ValueChangedEventArgs> handleAction,string userID="")
    {
        // An empty id listens to the whole UserData node; any other id listens to that one user's
        // node.
        string dataroot = userID == string.Empty ? "UserData" : "UserData/"+userID;
        TalvoZa.Log.Info(dataroot);
        FirebaseDatabase.DefaultInstance.GetReference(dataroot).ValueChanged += handleAction;
    }

    public static void OnValueChanged_child(string userID,string valueID,EventHandler<ChildChangedEventArgs> handleChildAddedAction,
        EventHandler<ChildChangedEventArgs> handleChildChangeAction,EventHandler<ChildChangedEventArgs> handleChildRemoveAction,EventHandler<ChildChangedEventArgs> handleChildMovedAction)
    {
        // Watches the children of one property of one user for add, change, remove and move
        // events, each with its own handler.
        string dataroot = "UserData/"+userID + "/" + valueID;
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.GetReference(dataroot);
        reference.ChildAdded += handleChildAddedAction;
        reference.ChildChanged += handleChildChangeAction;
        reference.ChildRemoved += handleChildRemoveAction;
        reference.ChildMoved += handleChildMovedAction;
    }

}
