/*
 * Static wrapper around Firebase Realtime Database and Storage. Init starts the dependency check,
 * and only when it reports Available does InitializeFirebase create the app from
 * FireBaseConfig.DataURL and fill the shared data and storage properties, which the other methods
 * dereference, so none of them may run before that. Reads and writes address paths relative to the
 * database root and report back through optional callbacks invoked from ContinueWith
 * continuations. Listener registrations are kept in a static list so RemoveListener can detach the
 * exact delegates that RegisterListener attached.
 */
using Firebase;
using Firebase.Database;
using Firebase.Storage;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public static class FireBaseGragh
{
    /// <summary>
    /// Set only by InitializeFirebase after a successful dependency check; null before then and
    /// again after Init clears it.
    /// </summary>
    public static FirebaseDatabase data
    {
        get; set;
    }
    public static FirebaseStorage storage
    {
        get; set;
    }

    public static void Init()
    {
        Debug.Log("+++ firebase3");
        // Clearing both here means calls made between Init and the end of the dependency check
        // find null references.
        data = null;

        storage = null;
        // The check runs asynchronously; dependencyTask receives its status and decides whether to
        // initialize.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(dependencyTask);
    }
    public static void DownloadFromFirebaseStorage(string uploadName, string pathToSave)
    {
        // The storage location is StorageURL followed by the given name, so uploadName is a path
        // inside the bucket.
        StorageReference picName = FireBaseGragh.storage.GetReferenceFromUrl(FireBaseConfig.StorageURL + uploadName);

        picName.GetFileAsync(pathToSave).ContinueWith(resultTask =>
        {
            if (resultTask.IsFaulted || resultTask.IsCanceled)
            {
                TalvoZa.Log.Error("Download error.");
            }
            if (resultTask.IsCompleted)
            {
                TalvoZa.Log.Info("Download finished.");
            }
        });
    }
    /// <summary>
    /// Uploads a local file to StorageURL plus uploadName. The optional callback receives the
    /// literal string "error" when the upload fails or is canceled, otherwise the download URL from
    /// the returned metadata, so callers must compare against "error" to tell the cases apart.
    /// </summary>
    public static void UploadFileFirebaseStorage(string filePath, string uploadName,
    System.Action<string> downloadUrl = null)
    {
        StorageReference picName = FireBaseGragh.storage.GetReferenceFromUrl(FireBaseConfig.StorageURL + uploadName);
        picName.PutFileAsync(filePath).ContinueWith(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                TalvoZa.Log.Info(task.Exception.ToString());

                downloadUrl?.Invoke("error");
                TalvoZa.Log.Info("FireBase DownloadFromFirebaseStorage3");
                return;
            }
            StorageMetadata metadata = task.Result;
            string download_url = metadata.DownloadUrl.ToString();

            downloadUrl?.Invoke(download_url);
            TalvoZa.Log.Info("download url = " + download_url);
            TalvoZa.Log.Info("FireBase DownloadFromFirebaseStorage4");
        });
    }


    /// <summary>
    /// Writes result as a plain string value at dataPath, replacing what was there; the callback
    /// gets true on success and false on fault or cancellation.
    /// </summary>
    public static void UploadValueToFirebaseData(string dataPath, string result, System.Action<bool> success = null)
    {
        data.RootReference.Child(dataPath).SetValueAsync(result).ContinueWith(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                TalvoZa.Log.Info(task.Exception.ToString());
                TalvoZa.Log.Info("FireBase DownloadFromFirebaseStorage6");
                success?.Invoke(false);
            }
            else
            {
                TalvoZa.Log.Info("Update success");
                TalvoZa.Log.Info("FireBase DownloadFromFirebaseStorage7");
                success?.Invoke(true);
            }
        });
    }
    /// <summary>
    /// Same as UploadValueToFirebaseData except the string is parsed as JSON and stored as a tree
    /// of child nodes, so result must be valid JSON.
    /// </summary>
    public static void UploadJsonToFirebaseData(string dataPath, string result, System.Action<bool> success = null)
    {
        data.RootReference.Child(dataPath).SetRawJsonValueAsync(result).ContinueWith(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                success?.Invoke(false);
                TalvoZa.Log.Info(task.Exception.ToString());
                TalvoZa.Log.Info("FireBase 1");
            }
            else if (task.IsCompleted)
            {
                TalvoZa.Log.Info("Update success");
                success?.Invoke(true);

                TalvoZa.Log.Info("FireBase 2");
            }
        });
    }
    /// <summary>
    /// Hands the callback the node's Value converted with ToString, or an empty string when the
    /// snapshot or value is null; on fault or cancellation only a log line is written and the
    /// callback is never invoked, so a caller waiting on it gets no signal.
    /// </summary>
    public static void GetDataFormFirebaseData(string path, System.Action<string> result)
    {
        data.RootReference.Child(path).GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                TalvoZa.Log.Info("get failed"
                    + task.Exception.ToString());
                TalvoZa.Log.Info("FireBase 3");
            }
            else if (task.IsCompleted)
            {
                Firebase.Database.DataSnapshot snapshot = task.Result;
                if (result != null)
                {
                    result.Invoke(snapshot?.Value?.ToString() ?? string.Empty);
                }
                TalvoZa.Log.Info("FireBase 4");

            }
        });
    }
    /// <summary>
    /// Returns the node as raw JSON text; a node with no data gives an empty string, and a failed
    /// or canceled read only logs and invokes nothing.
    /// </summary>
    public static void GetJsonFormFirebaseData(string path, System.Action<string> result)
    {
        data.RootReference.Child(path).GetValueAsync().ContinueWith(task =>
        {
            if (task == null)
            {
                TalvoZa.Log.Error("GetJsonFormFirebaseData task null");
                return;
            }
            if (task.IsFaulted || task.IsCanceled)
            {
                TalvoZa.Log.Info("get failed"
                    + task.Exception.ToString());
                TalvoZa.Log.Info("FireBase 5");
            }
            else if (task.IsCompleted)
            {
                Firebase.Database.DataSnapshot snapshot = task.Result;
                TalvoZa.Log.Info("FireBase 6");
                if (result != null && snapshot != null && snapshot.GetRawJsonValue() != null)
                {
                    result.Invoke(snapshot.GetRawJsonValue());
                }
                else if (result != null)
                {
                    result.Invoke(string.Empty);
                }
            }

        });
    }

    /// <summary>
    /// Merges the dictionary into the node at dataPath: each key is written as a child path and
    /// children not named in the dictionary are left as they are.
    /// </summary>
    public static void UpdateChildrenAsyncToFirebaseData(string dataPath, Dictionary<string, object> result, System.Action<bool> success = null)
    {
        data.RootReference.Child(dataPath).UpdateChildrenAsync(result).ContinueWith(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                success?.Invoke(false);
                TalvoZa.Log.Info(task.Exception.ToString());
                TalvoZa.Log.Info("FireBase 7");
            }
            else if (task.IsCompleted)
            {
                success?.Invoke(true);
                TalvoZa.Log.Info("FireBase 8");
            }
        });
    }
    /// <summary>
    /// Overload with an error callback carrying a numeric code: 3 for a null task, 4 for a failed
    /// or canceled read with the exception text, 9 when no data exists at path, 5 when the snapshot
    /// exists but has no JSON. Only existing data reaches result, unlike the two-argument version,
    /// which reports missing data as an empty string.
    /// </summary>
    public static void GetJsonFormFirebaseData(string path, System.Action<string> result, System.Action<int, string> error)
    {
        data.RootReference.Child(path).GetValueAsync().ContinueWith(task =>
        {
            if (task == null)
            {
                error?.Invoke(3, "GetJsonFormFirebaseData task null");
                return;
            }
            if (task.IsFaulted || task.IsCanceled)
            {
                error?.Invoke(4, task.Exception.ToString());
            }
            else if (task.IsCompleted)
            {
                Firebase.Database.DataSnapshot snapshot = task.Result;

                if (snapshot == null || snapshot.Exists == false)
                {
                    error?.Invoke(9, path + " DataPath no data");
                }
                else if (snapshot.GetRawJsonValue() != null)
                {
                    result?.Invoke(snapshot.GetRawJsonValue());
                }
                else
                {
                    error?.Invoke(5, "DataSnapshot json value is null");
                }
            }
        });
    }

    #region ListenerFirbaseEvent

    /// <summary>
    /// One registration: the listener, its path, the reference subscribed to, and the exact
    /// delegate instances added to each event, kept so they can be unsubscribed later.
    /// </summary>
    private class ListenerHandlers
    {
        public IFireBaseListener Listener;
        public string Path;
        public DatabaseReference Reference;
        public System.EventHandler<ValueChangedEventArgs> ValueChanged;
        public System.EventHandler<ChildChangedEventArgs> ChildAdded;
        public System.EventHandler<ChildChangedEventArgs> ChildChanged;
        public System.EventHandler<ChildChangedEventArgs> ChildMoved;
        public System.EventHandler<ChildChangedEventArgs> ChildRemoved;
    }
    private static readonly List<ListenerHandlers> registeredHandlers = new List<ListenerHandlers>();

    /// <summary>
    /// Each call adds a new entry and new subscriptions, even for a listener and path already
    /// registered, so registering twice delivers every event twice until RemoveListener removes
    /// both.
    /// </summary>
    public static void RegisterListener(IFireBaseListener listener, string path)
    {
        DatabaseReference reference = data.RootReference.Child(path);
        ListenerHandlers handlers = new ListenerHandlers { Listener = listener, Path = path, Reference = reference };
        registeredHandlers.Add(handlers);
        // The chained assignment stores the lambda in the entry and subscribes that same instance;
        // a newly written identical lambda could not be removed with -=.
        reference.ValueChanged += handlers.ValueChanged = (object sender, ValueChangedEventArgs e) =>
        {
            listener.OnValueChanged(sender, e);
            TalvoZa.Log.Info("FireBase 9");
        };
        reference.ChildAdded += handlers.ChildAdded = (object sender, ChildChangedEventArgs e) =>
        {
            listener.OnChildAdded(sender, e);
            TalvoZa.Log.Info("FireBase 10");
        };
        reference.ChildChanged += handlers.ChildChanged = (object sender, ChildChangedEventArgs e) =>
        {
            listener.OnChildChanged(sender, e);
            TalvoZa.Log.Info("FireBase 11");
        };
        reference.ChildMoved += handlers.ChildMoved = (object sender, ChildChangedEventArgs e) =>
        {
            listener.OnChildMoved(sender, e);
            TalvoZa.Log.Info("FireBase 12");
        };
        reference.ChildRemoved += handlers.ChildRemoved = (object sender, ChildChangedEventArgs e) =>
        {
            listener.OnChildRemoved(sender, e);
            TalvoZa.Log.Info("FireBase 13");
        };
    }

    public static void RemoveListener(IFireBaseListener listener, string path)
    {
        // Every registration of this listener at this path is taken off.
        foreach (ListenerHandlers handlers in registeredHandlers.FindAll(h => h.Listener == listener && h.Path == path))
        {
            // Removing inside the loop works because FindAll returned a separate list; removing
            // from the list being enumerated would throw.
            registeredHandlers.Remove(handlers);
            DatabaseReference reference = handlers.Reference;
            reference.ValueChanged -= handlers.ValueChanged;
            reference.ChildAdded -= handlers.ChildAdded;
            reference.ChildChanged -= handlers.ChildChanged;
            reference.ChildMoved -= handlers.ChildMoved;
            reference.ChildRemoved -= handlers.ChildRemoved;
        }
        TalvoZa.Log.Info("FireBase 14");
    }

    #endregion

    /// <summary>
    /// Holds the last status reported by the dependency check; it reads Available before the check
    /// has finished.
    /// </summary>
    static Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.Available;
    private static void dependencyTask(Task<Firebase.DependencyStatus> task)
    {
        dependencyStatus = task.Result;
        if (dependencyStatus == Firebase.DependencyStatus.Available)
        {
            InitializeFirebase();
        }
        else
        {
            TalvoZa.Log.Error("Could not resolve all Firebase dependencies: " + dependencyStatus);
        }
    }
    private static void InitializeFirebase()
    {
        // A new app is created from options carrying only the database URL, and the database
        // instance is bound to that app rather than the default one.
        FirebaseOptions options = new FirebaseOptions
        {
            DatabaseUrl = new System.Uri(FireBaseConfig.DataURL)
        };
        AppFacade.Instance.GetFireBaseManager().firebaseApp = FirebaseApp.Create(options);
        FireBaseGragh.data = FirebaseDatabase.GetInstance(AppFacade.Instance.GetFireBaseManager().firebaseApp);


        // Storage uses the default instance, not the app created above.
        FireBaseGragh.storage = FirebaseStorage.DefaultInstance;
    }
}
