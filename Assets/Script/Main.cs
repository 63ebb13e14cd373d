/*
 * Drives the loading scene. After data initialization finishes, it loads PlayScene when the
 * current unlocked level is 1 and Login otherwise, and it holds back scene activation. Progress
 * events update the percent label and the fill bar, and a progress of exactly 99 releases the
 * scene. The StartSpine event is raised only when the target is Login, so the login background
 * plays its appear animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EventUtil;

public class Main : MonoBehaviour
{

    public Text progressText;

    AsyncOperation async;
    int nowProcess;
    bool spineFinish = false;
    bool asyncLoadSceneFinish = false;
    public Image loading;

    private bool isFirst = false;
    // Use this for initialization
    void Awake()
    {
        AdUnionPlugin.Adunion4Unity.Instance.CloseBanner();
        AdUnionPlugin.Adunion4Unity.Instance.SetTime();
        EventDispatcher.AddEventListener(GlobalEvents.DataManagerInitFinish, StartLoading);
        EventDispatcher.AddEventListener<int>(GlobalEvents.StartAppLoading, SetLoadingProgress);
    }

    void Start()
    {
        TalvoZa.Log.Info("<-----WordCrossy Start----->");
    }

    void SetLoadingProgress(int progress)
    {
        progressText.text = progress + "%";
        
        // Dividing by 100f maps percent to the 0–1 fill range, e.g. 85 gives 0.85.
        loading.fillAmount = progress/ 100f;

        // Only the exact value 99 finishes loading; e.g. 96 only fills the bar to 0.96.
        if (progress == 99) //进度结束
        {
            DataLoadFinished();
        }


    }

    void OnDestroy()
    {

        EventDispatcher.RemoveEventListener(GlobalEvents.DataManagerInitFinish, StartLoading);
        EventDispatcher.RemoveEventListener<int>(GlobalEvents.StartAppLoading, SetLoadingProgress);
    }


    void StartLoading()
    {

        LoadNextScene();
    }

    void LoadNextScene()
    {

        async = SceneManager.LoadSceneAsync(GetLoadScene());
        
        if(async != null)
        {
            //加载场景完成后，不自动进入下一个场景
            async.allowSceneActivation = false;

            ReportDataManager.Home_loaded_start();
        }

    }

    public void DataLoadFinished()
    {
        if (!isFirst)
        {
            SpineStart();
        }
        // async is assigned in LoadNextScene, so this relies on DataManagerInitFinish having
        // arrived before progress reaches 99.
        async.allowSceneActivation = true;
        ReportDataManager.Home_loaded_end();
        ReportDataManager.Loadlevel1();
    }

    void SpineStart()
    {
        //spine开始播放
        EventDispatcher.TriggerEvent(GlobalEvents.StartSpine);
    }

    private string GetLoadScene()
    {

        // Besides choosing the scene, this sets isFirst and, for Login, the FirstLoadLoginScene
        // flag that LoginSceneController reads.
        if(AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel == 1)
        {
            isFirst = true;
            return "PlayScene";
        }
        else
        {
            isFirst = false;
            AppFacade.Instance.GetDataManager().ProcessData.FirstLoadLoginScene = true;
            return "Login";
        }
            



    }

}
