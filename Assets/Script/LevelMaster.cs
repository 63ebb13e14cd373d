/*
 * Sets up a level scene and manages the rewarded-video TV button. Start writes default level data
 * when saved progress is missing, loads the level and initialises gamePtr, then sets up the shop
 * button and the TV button. The TV button appears when the ad manager reports a game video is
 * available. It is checked one second after setup, every ten seconds, and whenever the ad SDK's
 * availability event fires, and it is hidden by the remove-ad and run-out events. The
 * subscriptions made in Start and OtherStatusInit are undone in OnDestroy.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using FenbeTor;

public class LevelMaster : MonoBehaviour
{
    public Transform BaseUIGroup;
    public Transform PriorUIGroup;
    public GameObject shopButtonLimitSale;
    public GameTV gameTV;
    public UserGuid userGuide;

    public BaseGame gamePtr;
    private static LevelMaster _instance;
    /// <summary>
    /// Finds a LevelMaster in the scene on first access and caches it; a destroyed instance
    /// compares equal to null under Unity's rules, so it is then looked up again.
    /// </summary>
    public static LevelMaster instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<LevelMaster>();
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        // CheckLevelIndex runs before LoadGameLevel so that any defaults it writes are in place
        // when the level loads.
        CheckLevelIndex();
        AppFacade.Instance.GetDataManager().LevelData.LoadGameLevel();
        gamePtr.Init();
        OtherStatusInit();
        StartCoroutine(CycleCheckTVButton());
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.RemoveAd, DisableTVButton);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.RewardVideoRunOutOf, DisableTVButton);

        ReportDataManager.Loading_level();
    }
    public void JoinBaseUIGroup(Transform transform)
    {
        transform.SetParent(BaseUIGroup);
    }
    public void JoinPriorUIGroup(Transform transform)
    {
        transform.SetParent(PriorUIGroup);
    }

    void CheckLevelIndex()
    {
        // If any one of the three saved keys is missing, all indices reset to Classic mode, world
        // 0, sub-world 0, level 0.
        if (!CPlayerPrefs.HasKey("current_world") || !CPlayerPrefs.HasKey("current_sub_world") || !CPlayerPrefs.HasKey("current_level"))
        {
            AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.Classic;
            AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = 0;
            AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = 0;
            AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = 0;

            if(AppFacade.Instance.GetDataManager() && AppFacade.Instance.GetDataManager().ProcessData != null)
            {
				AppFacade.Instance.GetDataManager().ProcessData.LevelTemp = 1;
            }
        }
    }

    private void OnDestroy()
    {
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnRewardedVideoAvailabilityChanged;
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.RemoveAd, DisableTVButton);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.RewardVideoRunOutOf, DisableTVButton);
    }

    void OtherStatusInit()
    {
        gameTV.gameObject.SetActive(false);
        if (AppFacade.Instance.GetDataManager().ShopData.LimitSaleIsActive)
        {
            shopButtonLimitSale.SetActive(true);
        }
        StartCoroutine(SetTVButton());
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChanged;
    }

    private void DisableTVButton()
    {
        gameTV.gameObject.SetActive(false);
    }
    /// <summary>
    /// Waits one second before checking, and skips the appear effect when the button is already
    /// active so that it is not replayed.
    /// </summary>
    IEnumerator SetTVButton()
    {
        yield return new WaitForSeconds(1f);
        if(AppFacade.Instance.GetAdManager().GameVideoIsAvailable() && !gameTV.gameObject.activeSelf)
        {
            gameTV.gameObject.SetActive(true);
            gameTV.SetAppearEffect();
        }
    }

    public void TVButtonClick()
    {
        AppFacade.Instance.GetAdManager().ShowGameRewardVideo();
    }

    public void CheckTVButton()
    {
        if (AppFacade.Instance.GetAdManager().GameVideoIsAvailable() &&
            !gameTV.gameObject.activeSelf)
        {
            gameTV.gameObject.SetActive(true);
            gameTV.SetAppearEffect();
        }
    }

    public void CheckTVButton_IgnoreCD()
    {
        // Uses the availability check that ignores the cool-down. Unlike CheckTVButton, it also
        // hides the button when no video is available, and it adds the normal effect and a Shake
        // trigger when it shows the button.
        if (AppFacade.Instance.GetAdManager().GameVideoIsAvailable_IgnoreCD())
        {
            if (!gameTV.gameObject.activeSelf)
            {
                gameTV.gameObject.SetActive(true);
                gameTV.SetAppearEffect();
                gameTV.SetNormalEffect();
                gameTV.ani.SetTrigger("Shake");
            }
        }
        else
        {
            gameTV.gameObject.SetActive(false);
        }
    }

    IEnumerator CycleCheckTVButton()
    {
        // Each run waits ten seconds, checks, then starts a fresh copy of itself, so the check
        // repeats for as long as this object's coroutines keep running.
        yield return new WaitForSeconds(10f);
        CheckTVButton();
        StartCoroutine(CycleCheckTVButton());
    }

    private void OnRewardedVideoAvailabilityChanged(bool isAvailable)
    {
        if (isAvailable)
        {
            // A video that becomes available goes through SetTVButton, so the button appears after
            // its one-second delay rather than at once.
            StartCoroutine(SetTVButton());
        }
        else
        {
            gameTV.gameObject.SetActive(false);
        }
    }

    void TestLevelFunc()
    {
        AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.Classic;
        AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = 0;
        AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = 0;
        AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = 6;

    }


    void TestLevelFuncDaily()
    {
        AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.Daily;

    }
}
