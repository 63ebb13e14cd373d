/*
 * Fetches text configuration from a remote endpoint or from StreamingAssets through the app's
 * download manager and reports (success, text) to one stored callback. Each request method
 * overwrites that callback, so any response that arrives later goes to the most recent caller.
 * Remote responses are delivered only while obj is non-null, but local-file responses ignore obj.
 * Failures pass false with an empty string, and RemoveCallBack makes pending responses be dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using TalvoZa;

public class ConfigLoadUtils
{
    private Action<bool, string> callback;
    private GameObject obj;

    public ConfigLoadUtils(GameObject obj)
    {
        this.obj = obj;
    }

    public void PostServerConfig(WWWForm form, Action<bool, string> callback)
    {
        this.callback = callback;
        // The ConsoleManager test flag picks between the sandbox and the production initConfig
        // endpoint; both post the same form.
        if (ConsoleManager._instacne.UseTestURL)
        {
            //Test
            Log.Error("测试服");
            AppFacade.Instance.GetDownloadManager().PostForm("http://game.sandbox.puzzlehost.example/api/wordMania/initConfig", form, OnAdsDataCallBack, OnAdsLoadError);
        }
        else
        {
            Log.Error("正式服");
            AppFacade.Instance.GetDownloadManager().PostForm("http://game.online.puzzlehost.example/api/wordMania/initConfig", form, OnAdsDataCallBack, OnAdsLoadError);
        }
    }

    public void GetServerConfig(string URL, Action<bool, string> callback, GameObject obj)
    {
        this.callback = callback;
        // This overload also replaces obj, which decides whether remote responses are delivered at
        // all.
        this.obj = obj;
        AppFacade.Instance.GetDownloadManager().GetString(URL, OnAdsDataCallBack, OnAdsLoadError);
    }

    public void RemoveCallBack()
    {
        this.callback = null;
    }
    //With timeout
    public void GetServerConfigWithTimeOut(string URL, Action<bool, string> callback, float timeOut)
    {
        this.callback = callback;
        AppFacade.Instance.GetDownloadManager().GetStringWithTimeOut(URL, OnAdsDataCallBack, OnAdsLoadError, timeOut);
    }

    //Common Interface
    private void OnAdsDataCallBack(string backText, Dictionary<string, string> responseHeaders)
    {
        // obj is a GameObject, so Unity's overloaded null comparison also treats a destroyed
        // object as null and the response is discarded.
        if (callback != null && obj != null)
        {
            callback(true, backText);
        }
    }

    private void OnAdsLoadError(string error)
    {
        if (callback != null && obj != null)
        {
            // The error text is dropped; callers see only false and an empty string.
            callback(false, string.Empty);
        }
    }

    public void GetLocalServerConfig(string fileName, Action<bool, string> callback)
    {
        this.callback = callback;
        // The request is the StreamingAssets path, a slash, then fileName; for fileName "cfg.json"
        // it ends in "/cfg.json".
        string request = string.Format("{0}{1}", Application.streamingAssetsPath, "/" + fileName);
        Debug.LogError("config load utils get local server config devuser " + request);
        AppFacade.Instance.GetDownloadManager().GetString(request, OnLocalCallback, OnLocalError);
    }

    private void OnLocalCallback(string text, Dictionary<string, string> responseHeaders)
    {
        // Unlike the remote handlers, there is no obj check here, so delivery depends only on the
        // callback.
        if (callback != null)
        {
            callback(true, text);
        }
    }

    private void OnLocalError(string error)
    {
        if (callback != null)
        {
            callback(false, string.Empty);
        }
    }
}
