/*
 * A singleton that owns the settings panel and handles the back (Escape) key in every scene except
 * Init. When no dialog is showing or closing, back closes settings if it is open and not
 * animating. Otherwise it opens the quit dialog on Login, and in other scenes it opens settings
 * unless a sidebar, daily panel, special hint, win dialog or user guide flag is set. Settings
 * calls are refused until InitStatUI has run.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EventUtil;

public class StaticUI : MonoSingleton<StaticUI>
{
    public SettingPanel settingPanel;

    private bool InitFinished;    //初始化完成

    public bool isMapSidebarShowing;
    public bool isMapDailyShowing;
    public bool isSpecialHintShowing;
    public bool isWinDialogShowing;
    public bool isUserGuideShowing;
    public bool isDialogInClosing;

    void Start()
    {

        MonoSingleton<StaticUI>.CreateSingleton();

    }

    void Update()
    {
        //返回
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            string s = SceneManager.GetActiveScene().name;
            if (s.Equals("Init"))
            {
                return;
            }

            if(!DialogController.instance.IsDialogShowing() && !isDialogInClosing)
            {
                if (IsSettingShowing())
                {
                    // A press during the panel's animation is ignored, so a half-played open or
                    // close is not interrupted.
                    if (!IsSettingAnimPlaying())
                    {
                        ShowSetting(false);
                    }

                }
                else
                {
                    if (s.Equals("Login"))
                    {
                        Debug.Log("+++ QuitDialog");
                        AdVedioCallBack.Instance.DoDelay("13");
                        DialogController.instance.ShowDialog(DialogType.QuitDialog);
                    }
                    else
                    {
                        // If any one of these flags is true, this handler does nothing with the
                        // back press.
                        if (!isMapSidebarShowing &&
                            !isMapDailyShowing &&
                            !isSpecialHintShowing &&
                            !isWinDialogShowing &&
                            !isUserGuideShowing)
                        {
                            ShowSetting(true);
                        }

                    }
                }
            }
        }
    }

    public void InitStatUI() {

        InitView();
        // InitView runs first; after init is marked done, ShowSetting and the query methods can
        // use settingPanel.
        InitFinished = true;
        if(settingPanel != null) settingPanel.gameObject.SetActive(true);
    }

    void InitView()
    {
        if (CUtils.IsIphoneX())
        {
            // A match of 0 makes the panel scale by screen width only on iPhone X.
            settingPanel.GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }

    }

    public void ShowSetting(Boolean showOrHide, bool immediate = false)
    {
        if (!InitFinished)
        {
            // A call before InitStatUI only shows a toast and leaves the panel untouched.
            Toast.instance.ShowMessage("Setting Panel not Init Finished");
            return;
        }
        if (showOrHide)
        {
            settingPanel.ShowOrHide(true, immediate);
            Sound.instance.Play(Sound.Others.PanelShow);
        }
        else
        {
            settingPanel.ShowOrHide(false, immediate);
            Sound.instance.Play(Sound.Others.PanelClose);
        }
    }

    public Boolean IsSettingShowing()
    {
        if (!InitFinished)
        {
            return false;
        }
        return settingPanel.IsShowing();
    }
    public Boolean IsSettingAnimPlaying()
    {
        if (!InitFinished)
        {
            return false;
        }
        return settingPanel.IsAnimPlaying();
    }

}
