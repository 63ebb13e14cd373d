/*
 * Fetches the remote or local server configuration and the report-word list, and stores the parsed
 * data on the data manager. Each outcome is reported through one stored Action<bool>. Every public
 * Get method overwrites that shared callback before it starts its request, so the handlers call
 * whichever callback was set last. The remote main-config path also records its outcome in
 * ProcessData.GetMainConfig. The local and report-word paths only invoke the callback.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class ServerConfigLoadUtils
{
    /// <summary>
    /// Set by each public Get method and read by all the response handlers below.
    /// </summary>
    private Action<bool> callback;

	public void GetServerConfig(WWWForm form, Action<bool> callback)
	{
		this.callback = callback;
		// The console's UseTestURL flag picks the sandbox or live endpoint; both branches post the
		// same main form and use the same handlers.
		if (ConsoleManager._instacne.UseTestURL)
		{
			TalvoZa.Log.Error("测试服", null);
			AppFacade.Instance.GetDownloadManager().PostForm("http://game.sandbox.example/api/wordMania/initConfig", WWWFormUtils.GetMainForm(), new EventHandlerHTTPString(OnAdsDataCallBack), new EventHandlerOnError(OnAdsLoadError));
		}
		else
		{
			TalvoZa.Log.Error("正式服", null);
			AppFacade.Instance.GetDownloadManager().PostForm("http://game.online.example/api/wordMania/initConfig", WWWFormUtils.GetMainForm(), new EventHandlerHTTPString(OnAdsDataCallBack), new EventHandlerOnError(OnAdsLoadError));
		}
	}

	private void OnAdsDataCallBack(string backText, Dictionary<string, string> responseHeaders)
	{
		TalvoZa.Log.Info("服务器配置:" + backText);
		// Responses of 22 characters or fewer count as failure without being parsed; for example,
		// a 10-character body goes straight to the false branch.
		if (backText.Length > 22)
		{
			// If the text is not valid JSON, DeserializeObject throws, and neither the callback
			// nor GetMainConfig is updated.
			IronSourceEntity ironSourceEntity = JsonConvert.DeserializeObject<IronSourceEntity>(backText);
			// With null data the callback reports failure and GetMainConfig is set false.
			if (ironSourceEntity.data != null)
			{
				AppFacade.Instance.GetDataManager().SourceData = ironSourceEntity.data;
				if (callback != null)
				{
					callback(obj: true);
				}
				// GetMainConfig is set only after the callback returns, so code inside the
				// callback still sees the previous value.
				AppFacade.Instance.GetDataManager().ProcessData.GetMainConfig = true;
			}
			else
			{
				if (callback != null)
				{
					callback(obj: false);
				}
				AppFacade.Instance.GetDataManager().ProcessData.GetMainConfig = false;
			}

		}
		else
		{
			if (callback != null)
			{
				callback(obj: false);
			}
			AppFacade.Instance.GetDataManager().ProcessData.GetMainConfig = false;
		}
	}

	private void OnAdsLoadError(string error)
	{
		if (ConsoleManager._instacne.UseTestURL)
		{
			// The toast appears only when the test URL is in use; the failure is reported to the
			// callback either way.
			Toast.instance.ShowMessage("服务器配置加载失败", 1.5f, ToastPositionEnum.low, 35);
		}
		if (callback != null)
		{
			callback(obj: false);
		}
		AppFacade.Instance.GetDataManager().ProcessData.GetMainConfig = false;
	}

	public void GetLocalServerConfig(string fileName, Action<bool> callback)
	{
		this.callback = callback;
		// Joins streamingAssetsPath, a slash and fileName; for example, "cfg.json" becomes
		// ".../cfg.json" under the streaming assets folder.
		string url = String.Format("{0}{1}", Application.streamingAssetsPath, "/" + fileName);
		UnityEngine.Debug.LogError("server config load utils get local server config devtag " + url);
		AppFacade.Instance.GetDownloadManager().GetString(url, OnLocalCallback, OnLocalError);
	}

    /// <summary>
    /// Unlike the remote handler, this makes no length check and leaves GetMainConfig untouched.
    /// </summary>
    private void OnLocalCallback(string text, Dictionary<string, string> responseHeaders)
    {
		IronSourceEntity ironSourceEntity = JsonConvert.DeserializeObject<IronSourceEntity>(text);
		if (ironSourceEntity.data != null)
		{
			AppFacade.Instance.GetDataManager().SourceData = ironSourceEntity.data;
			if (callback != null)
			{
				callback(obj: true);
			}
		}
		else if (callback != null)
		{
			callback(obj: false);
		}
	}

	private void OnLocalError(string error)
    {
		if (callback != null)
		{
			callback(obj: false);
		}
	}

	/// <summary>
	/// Uses a GET request rather than a form post, and successful results go to ReportWordData
	/// instead of SourceData.
	/// </summary>
	public void GetReportWordConfig(Action<bool> callback)
	{
		this.callback = callback;
		if (ConsoleManager._instacne.UseTestURL)
		{
			TalvoZa.Log.Error("GetReportWordConfig 测试服", null);
			AppFacade.Instance.GetDownloadManager().GetString("http://game.sandbox.example/api/wordMania/getListWordInit", OnReportWordCallBack, OnReportWordLoadError);
		}
		else
		{
			TalvoZa.Log.Error("正式服", null);
			AppFacade.Instance.GetDownloadManager().GetString("http://game.online.example/api/wordMania/getListWordInit", OnReportWordCallBack, OnReportWordLoadError);
		}
	}

	private void OnReportWordCallBack(string backText, Dictionary<string, string> responseHeaders)
	{
		TalvoZa.Log.Info("服务器配置:" + backText);
		// Uses the same 22-character cutoff as the main config.
		if (backText.Length > 22)
		{
			ReportWordEntity reportWordEntity = JsonConvert.DeserializeObject<ReportWordEntity>(backText);
			if (reportWordEntity.data != null)
			{
				AppFacade.Instance.GetDataManager().ReportWordData = reportWordEntity.data;
				if (callback != null)
				{
					callback(obj: true);
				}
			}
			else if (callback != null)
			{
				callback(obj: false);
			}
		}
		else if (callback != null)
		{
			callback(obj: false);
		}
	}

	/// <summary>
	/// Only reports failure; ReportWordData keeps whatever it held before.
	/// </summary>
	private void OnReportWordLoadError(string error)
	{
		if (callback != null)
		{
			callback(obj: false);
		}
	}
}
