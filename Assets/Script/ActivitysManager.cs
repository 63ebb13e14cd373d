/*
 * When the console's activity switch is on, two delayed requests start: the server time after 0.02
 * seconds and the activity configuration after 0.2 seconds. The time reply sets
 * CurrentActivityData.ServerTime and its sync flag. The configuration reply stores the
 * deserialized data in both ProcessData and CurrentActivityData and sets GetActivityConfig. The
 * configuration reply then raises ActivityConfigLoadFinish, whether the load succeeded or failed.
 * The delays only order when the requests are sent, not when their replies arrive.
 */
using System;
using UnityEngine;
using System.Collections;

public class ActivitysManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// With the switch off, no request is sent and this component never raises
		// ActivityConfigLoadFinish.
		if (!ConsoleManager._instacne.OpenActivity) 
		{
			return;
		}
		StartCoroutine (ConnetToGetTime ());
		StartCoroutine (ConnetVersion ());
	}

	IEnumerator ConnetToGetTime ()
	{
		yield return new WaitForSeconds (0.02f);
		ConfigLoadUtils flushConfig = new ConfigLoadUtils (gameObject);
		flushConfig.GetServerConfig (WWWFormUtils.URL_GETSERVERTIME, ServerTimeGet, gameObject);
	}

	IEnumerator ConnetVersion ()
	{
		yield return new WaitForSeconds (0.2f);
		LoadSerConfig ();
	}

	/// <summary>
	/// Public, so it can be called again to reload; each call builds a new ConfigLoadUtils bound to
	/// this gameObject.
	/// </summary>
	public void LoadSerConfig ()
	{
	
		TalvoZa.Log.Info ("请求活动配置");
		ConfigLoadUtils flushConfig = new ConfigLoadUtils (gameObject);
		flushConfig.PostServerConfig (WWWFormUtils.GetActivityForm (), OnLocalConfigLoaded);
	}

	void OnLocalConfigLoaded (bool okOrNot, string content)
	{
		TalvoZa.Log.Info ("活动配置获取成功:" + content);
		// A failed call, or a reply of 23 characters or fewer, goes to the else branch; for
		// example, a successful 10-character body leaves ActivityData unchanged and only clears
		// the flag.
		if (okOrNot && content.Length > 23) {
			JsonActivityData json = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonActivityData> (content);
			TalvoZa.Log.Info ("活动数量:" + json.data.activitys.Count);
			// ProcessData keeps the parsed data, while CurrentActivityData receives the same
			// object through ChangeActivityData.
			AppFacade.Instance.GetDataManager ().ProcessData.ActivityData = json.data;
			AppFacade.Instance.GetDataManager ().CurrentActivityData.ChangeActivityData (json.data);
			AppFacade.Instance.GetDataManager ().ProcessData.GetActivityConfig = true;
		} else {
			AppFacade.Instance.GetDataManager ().ProcessData.GetActivityConfig = false;
		}
		// Raised on both branches, so listeners must read GetActivityConfig to know whether data
		// arrived.
		EventUtil.EventDispatcher.TriggerEvent (GlobalEvents.ActivityConfigLoadFinish);


	}

	/// <summary>
	/// Takes activity data from the user level config instead of the network, and does not touch
	/// GetActivityConfig.
	/// </summary>
	void OnLineConfigLoaded ()
	{
		AppFacade.Instance.GetDataManager ().ProcessData.ActivityData = AppFacade.Instance.GetDataManager ().BusinessData.ConfigData.UserLevelConfigData.ActivityData;
		AppFacade.Instance.GetDataManager ().CurrentActivityData.ChangeActivityData (AppFacade.Instance.GetDataManager ().ProcessData.ActivityData);
		EventUtil.EventDispatcher.TriggerEvent (GlobalEvents.ActivityConfigLoadFinish);
	}

	void ServerTimeGet (bool okOrNot, string text)
	{
		if (okOrNot && text.Length > 23) {
			ServerTimeData data = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerTimeData> (text);
			AppFacade.Instance.GetDataManager ().CurrentActivityData.ServerTime = CUtils.UnixToDateTime (data.data.time);
			AppFacade.Instance.GetDataManager ().CurrentActivityData.ServerTimeSynchroed=true;
		} else {
			
			TalvoZa.Log.Info ("获取服务器时间失败");
			// On failure ServerTime keeps its earlier value; only this flag marks it as not
			// synchronized.
			AppFacade.Instance.GetDataManager ().CurrentActivityData.ServerTimeSynchroed=false;
		}
		
	}

	void MakeJson ()
	{
		ActivityItemGearData gear = new ActivityItemGearData ();
		gear.gearType = 1;
		gear.gear = 20;
		gear.gearReward1 = 1;
		gear.gearReward1Num = 5;

		ActivityItemData item = new ActivityItemData ();
		item.activeRule="rule";
		item.activityID="101";
		item.activityType="coin";
		item.startTime = DateTime.Today.ToString();
		item.gearItems.Add (gear);
		item.gearItems.Add (gear);
		ActivityData data = new ActivityData ();
		data.activitys.Add ("id001", item);
		data.activitys.Add ("id002", item);
		TalvoZa.Log.Info (Newtonsoft.Json.JsonConvert.SerializeObject (data));

	}
}
