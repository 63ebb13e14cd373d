/*
 * Runs the loading screen. Awake caps the frame rate, turns on Rijndael for CPlayerPrefs and picks
 * the language, which is saved in prefs or else taken from the system language. Start initialises
 * resources and, after 1.5 real seconds, loads "SelectWorld" asynchronously with activation held
 * back. A progress bar climbs one percent per frame, and the scene activates only when the Spine
 * "appear" animation completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine;

public class AsyncLoadScene : MonoBehaviour
{
    public Image FillImage;
    public Spine.Unity.SkeletonAnimation animator;

    private AsyncOperation async;
    private bool hasPlayed = false;
    private int nowProcess;
    public Text progressText;

    /// <summary>
    /// Prefs key for the language index: 0 English, 1 French, 2 German.
    /// </summary>
    public static string PlayerLanguage = "Player_Languages_info_word";

    private void Awake()
    {
        Application.targetFrameRate = 30;
        animator.gameObject.SetActive( true );

        CPlayerPrefs.useRijndael( true );

        CheckLanguage();
    }

    void CheckLanguage()
    {
        var abslevel = AppFacade.Instance.GetDataManager().LevelData.CurrentWorld +
            AppFacade.Instance.GetDataManager().LevelData.CurrentLevel +
            AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld;
        // A player with saved progress but no OldPlayer marker is set to 0 (English), so the
        // system-language branch below is not taken for them.
        if ( abslevel > 1 ||
            AppFacade.Instance.GetDataManager().LevelData.CurrentWorld == 1 ||
            AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld == 1 )
        {
            if ( CPlayerPrefs.GetInt( "OldPlayer", 0 ) == 0 )
            {
                CPlayerPrefs.SetInt( PlayerLanguage, 0 );
            }
        }

        // The marker is written on every launch, so the reset above can happen only once per
        // stored prefs.
        CPlayerPrefs.SetInt( "OldPlayer", 1 );

        if ( CPlayerPrefs.HasKey( PlayerLanguage ) )
        {
            int playerLang = CPlayerPrefs.GetInt( PlayerLanguage, 0 );

            // Any index other than 1 or 2 falls back to English.
            if ( playerLang == 1 )
            {
                Language.settings.defaultLangCode = "FR";
            }
            else if ( playerLang == 2 )
            {
                Language.settings.defaultLangCode = "DE";
            }
            else
            {
                Language.settings.defaultLangCode = "EN";
            }

            Language.SwitchLanguage();
        }
        else
        {
            // With no saved index, the system language picks one and stores it for later launches.
            if ( Application.systemLanguage == SystemLanguage.French )
            {
                Language.settings.defaultLangCode = "FR";
                CPlayerPrefs.SetInt( PlayerLanguage, 1 );
            }
            else if ( Application.systemLanguage == SystemLanguage.German )
            {
                Language.settings.defaultLangCode = "DE";
                CPlayerPrefs.SetInt( PlayerLanguage, 2 );
            }
            else
            {
                Language.settings.defaultLangCode = "EN";
                CPlayerPrefs.SetInt( PlayerLanguage, 0 );
            }

            Language.SwitchLanguage();
        }
    }

    void Start()
    {
        AppFacade.Instance.GetResourceManager().Initialize();
        StartCoroutine(loadScene());

    }

    IEnumerator loadScene()
    {
        yield return new WaitForSecondsRealtime(1.5f);

        async = SceneManager.LoadSceneAsync("SelectWorld");
        // Held activation keeps progress at or below 0.9 and isDone false until the animation
        // callback releases it.
        async.allowSceneActivation = false;

        StartCoroutine( Loading() );
    }

    IEnumerator Loading()
    {
        while (!async.isDone)
        {
            if (async != null)
            {
                // The bar moves one step per frame while it is not ahead of real progress, so at
                // progress 0.5 it climbs smoothly to 51 and then waits.
                if (nowProcess <= async.progress * 100)
                {
                    nowProcess += 1;
                    FillImage.fillAmount = nowProcess / 100f;
                    progressText.text = nowProcess + "%";

                    // Once the bar reaches 10 the animation starts a single time on track 1, and
                    // its Complete event lets the scene activate.
                    if (nowProcess >= 10 && hasPlayed == false)
                    {
                        hasPlayed = true;
                        string animName = "appear";
                        
                        animator.AnimationState.SetAnimation(1, animName, false).Complete += (TrackEntry _entry) => {
                            async.allowSceneActivation = true;
                        };
                    }
                }

                // Progress stops at 0.9 while activation is held, so this branch carries the bar
                // to 100; in a frame where both branches run it gains 2.
                if (async.progress >= 0.9f)
                {
                    if (nowProcess < 100)
                    {
                        nowProcess += 1;
                        FillImage.fillAmount = nowProcess / 100f;
                        progressText.text = nowProcess + "%";
                    }
                }

                yield return new WaitForEndOfFrame();
            }
        }
    }
}
