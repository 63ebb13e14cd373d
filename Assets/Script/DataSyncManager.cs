/*
 * Keeps a player's progress in step with a remote copy stored under a path built from
 * AndroidSyncData and the Facebook user id. At app start (OnAppStart) and after a Facebook login
 * (OnFBLogined, then OnFacebookLogin once user info arrives), it downloads the remote SyncData
 * behind a wait dialog guarded by a timeout coroutine. It then uploads the local snapshot, applies
 * the remote one, or lets the user choose in ChooseSyncDataDialog. Uploads first fetch a server
 * time to stamp the data. The login path reports its outcome to the FbLoginDialogShowQueue async
 * task, and level completion and purchase changes trigger further uploads or business syncs.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class DataSyncManager : MonoBehaviour
{

    /// <summary>
    /// Business-data sync created in Start, so OnAppStart and the login handlers depend on Start
    /// having run first.
    /// </summary>
    BusinessDataSyncManager businessDataSyncManager;

    /// <summary>
    /// Current wait dialog; it is null before ShowWait and after EndWait, which is exactly what
    /// IsWaitEnd tests.
    /// </summary>
    WaitDialog wait;

    /// <summary>
    /// Seconds each timeout coroutine waits before closing a dialog that is still open.
    /// </summary>
    private readonly float MaxTime = 5f;

    /// <summary>
    /// Remote path for upload and download; set in OnAppStart and OnFacebookLogin, so every later
    /// upload uses whichever value was set last.
    /// </summary>
    string DataPath;

    //是否等待数据同步超时
    bool isAppStartWaitTimeOut = false;
    /// <summary>
    /// Both flags are set by their timeout coroutine; the download data callback then returns
    /// early, so a late answer neither shows a dialog nor applies data.
    /// </summary>
    bool isFbLoginWaitTimeOut = false;

    /// <summary>
    /// The login-success and purchase-change listeners stay for the object's lifetime; the
    /// user-info listener is added only after a login that has no user id yet.
    /// </summary>
    void Start()
    {
        businessDataSyncManager = new BusinessDataSyncManager();
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.FaceBookLoginedSuccessful, OnFBLogined);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PurchaseRecordChanged, OnPurchaseRecordChanged);
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.FaceBookLoginedSuccessful, OnFBLogined);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PurchaseRecordChanged, OnPurchaseRecordChanged);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.FaceBookUserInfoLoaded, OnFacebookLogin);
    }


    /// <summary>
    /// 用户是否选择过
    /// </summary>
    public bool UserChooseOver{
        // Stored in CPlayerPrefs, so the choice survives restarts; UploadLocal sets it to the
        // upload result, and OnAppStart and OnCompleteLevel test it.
        get{
            return CPlayerPrefs.GetBool("UserChooseOver",false);
        }
        set{
            CPlayerPrefs.SetBool("UserChooseOver",value);
        }
    }

    // 用户fb登录成功
    void OnFBLogined()
    {
        TalvoZa.Log.Info("##DataSync##OnFBLogined and wait get user info");

        // With a user id already present nothing happens here; otherwise the wait dialog and its
        // timeout start, and OnFacebookLogin runs once user info has loaded.
        if (AppFacade.Instance.GetDataManager().FireBaseData.FBUserID.Length == 0)
        {
            ShowWait();
            StartCoroutine(FbWaitTimeOut());
            TalvoZa.Log.Info("##DataSync##OnFBLogined add event listener");
            EventUtil.EventDispatcher.AddEventListener(GlobalEvents.FaceBookUserInfoLoaded, OnFacebookLogin);
        }
    }

    void OnFacebookLogin()
    {
        TalvoZa.Log.Info("##DataSync##OnFacebookLogin and user info ready");
        DataPath = string.Format("{0}/{1}", "AndroidSyncData", AppFacade.Instance.GetDataManager().FireBaseData.FBUserID);
        // Three outcomes feed the login queue. Data found queues the choice dialog. No remote
        // record uploads the local data and marks the task done. A null result, a connection error
        // or a timeout marks it failed.
        download((SyncData data) =>
        {
            // Only this callback checks the timeout flag; the no-data and error callbacks still
            // run after a timeout.
            if (isFbLoginWaitTimeOut)
            {
                return;
            }

            EndWait();

            if (data == null)
            {
                TalvoZa.Log.Error("##DataSync##Facebook login get web sync data failed");
                // 显示数据错误类型
                AppFacade.Instance.GetAsyncTaskManager().OnAsyncTaskFail("FbLoginDialogShowQueue", 0);
            }
            else
            {
                // 需要用户选择
                AppFacade.Instance.GetAsyncTaskManager().AddAsyncTask("FbLoginDialogShowQueue", new AsyncTask(0, (AsyncTask task) =>
                {
                    ShowUserChooseDialog(data);
                }));
            }
        }, () =>
        {
            EndWait();

            TalvoZa.Log.Info("##DataSync##Facebook login no sync data");

            // 数据无，直接上传
            UploadLocal();

            AppFacade.Instance.GetAsyncTaskManager().OnAsyncTaskDone("FbLoginDialogShowQueue", 0);
        }, () =>
        {
            EndWait();

            TalvoZa.Log.Error("##DataSync##Facebook login get web sync data error");

            //同步数据失败
            AppFacade.Instance.GetAsyncTaskManager().OnAsyncTaskFail("FbLoginDialogShowQueue", 0);

        });
        //业务数据同步,比如增票等
        businessDataSyncManager.DoSync();
    }

    private IEnumerator FbWaitTimeOut()
    {
        // Reset at the start so that a timeout from an earlier login does not swallow this login's
        // result.
        isFbLoginWaitTimeOut = false;
        yield return new WaitForSeconds(MaxTime);
        //wait没被关闭
        if (!IsWaitEnd())
        {
            // Reached only if nothing called EndWait within MaxTime; if ShowWait found no dialog,
            // wait was already null and the timeout does nothing.
            isFbLoginWaitTimeOut = true;
            EndWait();
            TalvoZa.Log.Error("##DataSync##after fb login get web sync data time out");

            AppFacade.Instance.GetAsyncTaskManager().OnAsyncTaskFail("FbLoginDialogShowQueue", 0);
        }
    }

    /// <summary>
    /// 获取数据并比较
    /// </summary>
    public void OnAppStart()
    {
        // Only users with a Facebook id take part; all others skip both the data sync and the
        // business sync.
        if (AppFacade.Instance.GetDataManager().FireBaseData.FBUserID.Length > 0)
        {
            //显示Wait
            ShowWait();

            StartCoroutine(WaitTimeOut());

            DataPath = string.Format("{0}/{1}", "AndroidSyncData", AppFacade.Instance.GetDataManager().FireBaseData.FBUserID);

            download((SyncData data) =>
            {
                if (isAppStartWaitTimeOut)
                {
                    return;
                }

                // With UserChooseOver true, the higher AbsUnlockedLevel wins without asking;
                // otherwise the dialog lets the user decide. A null result here, from unparseable
                // data or an unmapped error code, only shows a toast.
                if (data != null)
                {
                    TalvoZa.Log.Info("##DataSync##game start get sync data success");
                    //判断用户是否选择过，上传过，如果没有选择和上传，弹出窗口，选择同步数据;
                    if (UserChooseOver)
                    {
                        //比较数据
                        //上传数据
                        if (isLocalUpper(data))
                        {
                            TalvoZa.Log.Info("##DataSync##game start upload local data");
                            //上传
                            upload((bool isSuccess) =>
                            {
                                TalvoZa.Log.Info("##DataSync##game start normal upload sync data " + isSuccess);
                            });
                        }
                        else
                        {
                            TalvoZa.Log.Info("##DataSync##game start cover local data");
                            ApplyOnlineSyncData(data);
                        }
                        //不管哪种都应该关闭对话
                        EndWait();
                    }
                    else
                    {
                        EndWait();
                        //让用户选择
                        ShowUserChooseDialog(data);

                    }
                }
                else
                {
                    EndWait();
                    Toast.instance.ShowMessage("Failed to load Facebook profile.", 2f, ToastPositionEnum.middle, 55);
                }
            }
            , () =>
            {
                // No remote record exists, so the local snapshot becomes the first copy; the
                // dialog closes without waiting for the upload.
                TalvoZa.Log.Info("##DataSync##game start no sync data");

                //上传数据
                upload(
                    (bool isSuccess) =>
                    {
                        TalvoZa.Log.Info("##DataSync##game start first upload sync data " + isSuccess);


                    }

                    );
                //关闭等等
                EndWait();

            }
            , () =>
            {
                TalvoZa.Log.Error("##DataSync##game start get web sync data error");
                EndWait();
            });

            businessDataSyncManager.DoSync();
        }
    }

    private IEnumerator WaitTimeOut()
    {
        // Same pattern as FbWaitTimeOut, but a timeout here is only logged and not reported to the
        // login queue.
        isAppStartWaitTimeOut = false;
        yield return new WaitForSeconds(MaxTime);
        //wait没被关闭
        if (!IsWaitEnd())
        {
            isAppStartWaitTimeOut = true;
            EndWait();
            TalvoZa.Log.Error("##DataSync##get web sync data time out");
        }
    }

    public void OnCompleteLevel()
    {
        TalvoZa.Log.Info("##DataSync##OnCompleteLevel");
        // Uploads after a level only for a logged-in user who has already chosen or uploaded, so
        // no level upload happens before that first step.
        if (AppFacade.Instance.GetDataManager().FireBaseData.FBUserID.Length > 0 && UserChooseOver)
        {
            StartCoroutine(UpdateData());
        }
    }

    IEnumerator UpdateData()
    {
        // Unlike upload, this skips the server-time request and posts the snapshot directly as the
        // form field msg; the result is only logged.
        var data = GetLocalSyncData();
        string jsonResult = JsonConvert.SerializeObject(data);
        WWWForm form = new WWWForm();
        form.AddField("msg", jsonResult);
        WWW upload = new WWW("https://us-central1-YOUR_PROJECT_ID.cloudfunctions.net/uploadAndroidSyncData", form);

        TalvoZa.Log.Info("##DataSync##过关同步数据 " + jsonResult);
        yield return upload;
        if (upload.error != null)
        {
            TalvoZa.Log.Info("##DataSync##过关同步数据失败" + upload.error);
        }
        else
        {
            TalvoZa.Log.Info("##DataSync##过关同步数据成功" + upload.text);
        }
    }

    void OnPurchaseRecordChanged()
    {
        TalvoZa.Log.Info("##DataSync##OnPurchaseRecordChanged");
        if (AppFacade.Instance.GetDataManager().FireBaseData.FBUserID.Length > 0)
        {
            businessDataSyncManager.DoSync();
        }
    }

    /// <summary>
    /// 使用本地数据代替远端数据
    /// </summary>
    public void UploadLocal()
    {
        TalvoZa.Log.Info("##DataSync##local cover online sync data task start");
        // A successful upload marks the choice as made; a failed one sets UserChooseOver to false,
        // which stops level-completion uploads.
        upload((bool isSuccess) =>
        {
            TalvoZa.Log.Error("##DataSync##cover web sync data resut: " + isSuccess);
            UserChooseOver = isSuccess;
        });
    }

    /// <summary>
    /// 上传自己的数据
    /// </summary>
    /// <param name="result"></param>
    private void upload(System.Action<bool> result)
    {
        // Asks for the server time first, with timeout argument 3. A code of 200 supplies
        // data.time. Any other code, an exception such as a missing key, or a request error still
        // uploads, only without the time.
        AppFacade.Instance.GetDownloadManager().GetStringWithTimeOut("http://game-time.example/api/wordMania/checkCurTime", (string text, Dictionary<string, string> responseHeaders) =>
        {
            try
            {
                var obj = JsonConvert.DeserializeObject<Dictionary<string, object>>(text);

                if (obj["code"].ToString().Equals("200"))
                {
                    Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(obj["data"].ToString());
                    _upload(dic["time"], result);
                }
                else
                {
                    _upload(null, result);
                }
            }
            catch (System.Exception e)
            {
                TalvoZa.Log.Error("##DataSync##request web time excetion: " + e);
                _upload(null, result);
            }

        }, (string error) =>
        {
            TalvoZa.Log.Error("##DataSync##request web time error: " + error);
            _upload(null, result);
        }, 3);
    }

    private void _upload(string time, System.Action<bool> result)
    {
        var data = GetLocalSyncData();
        if (time != null)
        {
            // Without a server time, the value MakeByLocal filled in is kept.
            data.SyncDateTime = time;
        }

        string jsonResult = JsonConvert.SerializeObject(data);
        TalvoZa.Log.Error("##DataSync##upload sync data json: " + jsonResult);

        FireBaseGragh.UploadJsonToFirebaseData(DataPath, jsonResult, result);
    }

    /// <summary>
    /// 下载数据
    /// </summary>
    /// <param name="result"></param>
    private void download(System.Action<SyncData> result, System.Action NoData, System.Action NoConnect)
    {

        // The success callback passes the parsed SyncData on, or null when parsing throws.
        FireBaseGragh.GetJsonFormFirebaseData(DataPath, jsonArg =>
        {
            string resultJson = jsonArg;

            TalvoZa.Log.Info("##DataSync## downlod data json : " + resultJson);

            SyncData onlineData = null;
            try
            {
                onlineData = JsonConvert.DeserializeObject<SyncData>(resultJson);
            }
            catch (System.Exception ex)
            {
                TalvoZa.Log.Error("##DataSync## downlod exception : " + ex.Message);
            }

            result(onlineData);

        }, (code, error) =>
        {
            TalvoZa.Log.Error("##DataSync## downlod error : " + error);

            // Error codes map as follows: 9 goes to NoData when that callback is given, 4 or below
            // goes to NoConnect, and anything else goes to result(null). Example: code 9 with
            // NoData null reaches the last branch, since 9 > 4.
            if (NoData != null && code == 9)
            {
                NoData();
            }
            else if (code <= 4)
            {
                if (NoConnect != null)
                    NoConnect();
            }
            else
            {
                result(null);
            }

        });
    }

    /// <summary>
    /// 比较数据按关卡
    /// </summary>
    private bool isLocalUpper(SyncData onlineData)
    {
        var localData = GetLocalSyncData();
        // Strictly greater, so equal levels (say both 12) return false and OnAppStart applies the
        // online data.
        if (localData.AbsUnlockedLevel > onlineData.AbsUnlockedLevel)
        {
            return true;
        }
        return false;
    }



    private SyncData GetLocalSyncData()
    {
        return SyncData.MakeByLocal();
    }

    public void ApplyOnlineSyncData(SyncData onlineData)
    {
        onlineData.Apply();
    }



    /// <summary>
    /// 显示用户选择界面
    /// </summary>
    /// <param name="onlineData"></param>

    void ShowUserChooseDialog(SyncData onlineData)
    {
        // Passes both snapshots to the dialog; the local one is rebuilt at the moment of the call.
        DialogController.instance.ShowDialog(DialogType.ChooseSyncDataDialog, new DialogParams().putExtraObject("onlineData", onlineData).putExtraObject("localData", GetLocalSyncData()));
    }

    void ShowWait()
    {
        // The dialog is looked up once and cached until EndWait clears it; if the lookup returns
        // null, no wait is shown and IsWaitEnd reports true at once.
        if (wait == null)
        {
            wait = (WaitDialog)DialogController.instance.GetDialog(DialogType.WaitDialog);
        }
        if (wait != null)
        {
            wait.StartWait(null);
        }

    }
    void EndWait()
    {
        if (wait != null)
        {
            // Clearing the reference makes repeated EndWait calls from callbacks and timeouts
            // harmless, and tells the timeout coroutines that the wait is over.
            wait.EndWait();
            wait = null;
        }
    }

    bool IsWaitEnd()
    {
        return wait == null;
    }


    static System.Action<bool> upload_result;
    static System.Action<bool> upload_request_result;
}
