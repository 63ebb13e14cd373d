/*
 * Copies player progress and purchase records between local storage and a remote store. SyncData
 * takes a snapshot of level unlocks, daily-sign state, a skill flag, score and daily-challenge
 * count from DataManager, CPlayerPrefs and static fields, and Apply writes a snapshot back to the
 * same places. BusinessDataSyncManager syncs purchases stored under a per-user Firebase path. It
 * downloads the remote BusinessSyncData, merges in local purchases made since the last sync, and
 * uploads the result if anything was added. It then applies the result locally and saves per-item
 * counts as the new baseline for the next merge.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Globalization;

//DataManager中的数据持久化
//PlayerPrefs存储的元数据，此数据同步服务器


public class SyncData
{
	[JsonProperty("UserId")]
	public string UserId{ get; set;}

	[JsonProperty("SyncDateTime")]
	public string SyncDateTime{ get; set;}

	[JsonProperty("UnLockedWorld")]
	public int UnLockedWorld{ get; set;}

	[JsonProperty("UnlockedSubWorld")]
	public int UnlockedSubWorld{ get; set;}

	[JsonProperty("UnlockedLevel")]
	public int UnlockedLevel{ get; set;}

	[JsonProperty("UnlockedMapLevel")]
	public int UnlockedMapLevel{ get; set;}

	[JsonProperty("AbsUnlockedLevel")]
	public int AbsUnlockedLevel
	{
		get
		{
			// With world 0 and sub-world 0, the result is the zero-based level plus one, so
			// UnlockedLevel 4 gives 5. Otherwise it adds the levels of every earlier sub-world,
			// the first-level block and the one-based level index.
			if (UnLockedWorld == 0 && UnlockedSubWorld == 0)
			{
				return UnlockedLevel + 1;
			}
			else
			{
				return (((UnLockedWorld * Const.NUM_SUBWORLD) + UnlockedSubWorld - 1) * Const.NUM_LEVEL + Const.NUM_FIRSTLEVEL + UnlockedLevel + 1);
			}
		}
		// The setter ignores its value, so a deserialized AbsUnlockedLevel is dropped and the
		// getter always recomputes it from the three unlock fields.
		set
		{

		}
	}

	[JsonProperty("UserScore")]
	public int UserScore{ get; set;}

	[JsonProperty("PlayerDailySignRound")]
	public int PlayerDailySignRound{ get; set;}

	[JsonProperty("PlayerDailySignRoundData")]
	public string PlayerDailySignRoundData{ get; set;}

	[JsonProperty("LastDailySignClaimDate")]
	public string LastDailySignClaimDate{ get; set;}

	[JsonProperty("DailySignClaimCount")]
	public int DailySignClaimCount{ get; set;}

	[JsonProperty("DailyChallengeStarts")]
	public int DailyChallengeStarts{ get; set;}

	[JsonProperty("MultiHintUnlock")]
    public bool MultiHintUnlock { get; set; }

    /// <summary>
    /// Gathers a snapshot from DataManager, CPlayerPrefs and static score and challenge fields, and
    /// stamps it with the current local time.
    /// </summary>
    public static SyncData MakeByLocal()
    {
        DataManager dataManager = AppFacade.Instance.GetDataManager();
        SyncData data = new SyncData();
        data.UserId = dataManager.FireBaseData.FBUserID;
        data.SyncDateTime = XUtils.ConvertTimeToTimeStamp(System.DateTime.Now);

        data.UnLockedWorld = dataManager.LevelData.UnlockedWorld;
        data.UnlockedSubWorld = dataManager.LevelData.UnlockedSubWorld;
        data.UnlockedLevel = dataManager.LevelData.UnlockedLevel;
        data.UnlockedMapLevel = dataManager.LevelData.UnlockedMapLevel;

        // If no round has been stored yet, -1 is used.
        data.PlayerDailySignRound = CPlayerPrefs.GetInt("PlayerDailySignRoundConfig", -1);
        data.PlayerDailySignRoundData = CPlayerPrefs.GetString("PlayerDailySignRoundData", string.Empty);
        data.DailySignClaimCount = dataManager.PlayerData.DailySignClaimCount;
        // The invariant culture keeps the date text the same whatever the device locale is.
        data.LastDailySignClaimDate = dataManager.PlayerData.LastDailySignClaimDate.ToString(CultureInfo.InvariantCulture);

        data.MultiHintUnlock = dataManager.SkillData.MultiHintUnlock;

        data.UserScore = PlayerScore.All_PlayerScore;

        data.DailyChallengeStarts = CUtils.DailyChallengeStarts;

        return data;
    }

	/// <summary>
	/// Mirrors MakeByLocal field by field, except that UserId, SyncDateTime and AbsUnlockedLevel
	/// are not written back.
	/// </summary>
	public void Apply()
	{
		DataManager dataManager = AppFacade.Instance.GetDataManager ();
		dataManager.LevelData.UnlockedWorld = UnLockedWorld;
		dataManager.LevelData.UnlockedSubWorld = UnlockedSubWorld;
		dataManager.LevelData.UnlockedLevel = UnlockedLevel;
		dataManager.LevelData.UnlockedMapLevel = UnlockedMapLevel;

		CPlayerPrefs.SetInt ("PlayerDailySignRoundConfig", PlayerDailySignRound);
		CPlayerPrefs.SetString ("PlayerDailySignRoundData", PlayerDailySignRoundData);
		dataManager.PlayerData.DailySignClaimCount = DailySignClaimCount;
		// A 1970-01-01 DateTime is passed to ConvertTime as its second argument alongside the
		// stored text.
		dataManager.PlayerData.LastDailySignClaimDate = CUtils.ConvertTime (LastDailySignClaimDate, new DateTime(1970, 1, 1));

		dataManager.SkillData.MultiHintUnlock = MultiHintUnlock;

		// LastAllScore is set before SyncScore runs, so the score sync sees the new value as the
		// last known total.
		PlayerScore.LastAllScore = UserScore;
		PlayerScore.SyncScore (UserScore);

		CUtils.DailyChallengeStarts = DailyChallengeStarts;

		// This must come after the unlock fields above, because it moves the current position to
		// the unlock values that were just applied.
		AppFacade.Instance.GetDataManager ().LevelData.CurrentLevel = AppFacade.Instance.GetDataManager ().LevelData.UnlockedLevel;
		AppFacade.Instance.GetDataManager ().LevelData.CurrentSubWorld = AppFacade.Instance.GetDataManager ().LevelData.UnlockedSubWorld;
		AppFacade.Instance.GetDataManager ().LevelData.CurrentWorld = AppFacade.Instance.GetDataManager ().LevelData.UnlockedWorld;

		// The quest manager may not exist yet, so the refresh only runs when it is present.
		if (AppFacade.Instance.GetEventQuestManager () != null) {
			AppFacade.Instance.GetEventQuestManager ().RefreshItem ();
		}
	}
	
}

public class BusinessDataSyncManager
{
	/// <summary>
	/// Built on the first DoSync call from the user ID; Download and Upload read it, so they only
	/// work once DoSync has set it.
	/// </summary>
	private string DataPath;

	/// <summary>
	/// Counts per item at the last successful sync. They are loaded from prefs on first read and
	/// saved to prefs on every set, and the merge uses them to find new local purchases.
	/// </summary>
	public Dictionary<string, int> LastSyncPurchaseItems
	{
		get{
			if (m_lastSyncPurchaseItems == null) {
				m_lastSyncPurchaseItems = CUtils.GetPlayerDataPlayerPrefs<Dictionary<string, int>> ("LastSyncPurchaseItems");
			}
			return m_lastSyncPurchaseItems;
		}
		set{
			m_lastSyncPurchaseItems = value;
			CPlayerPrefs.SetString ("LastSyncPurchaseItems", JsonConvert.SerializeObject (m_lastSyncPurchaseItems));
		}
	}
	private Dictionary<string, int> m_lastSyncPurchaseItems;

	public void DoSync(){
		if (DataPath == null) {
			DataPath = string.Format ("{0}/{1}_{2}", "AndroidSyncData", AppFacade.Instance.GetDataManager().FireBaseData.FBUserID, "Business");
		}
		TalvoZa.Log.Info ("##BusinessDataSync##sync data task start");
		Download(webData =>
		{
			// A null here comes from a parse failure or an unrecognised error code; in that case
			// nothing is merged or applied.
			if (webData == null)
			{
				TalvoZa.Log.Info ("##BusinessDataSync##get sync data null");
				return;
			}
			MergeResult mergeResult = MergeBusinessSyncData(BusinessSyncData.InitByLocal(), webData, LastSyncPurchaseItems);
			// If local purchases were added, the merged record is applied and becomes the baseline
			// only after the upload succeeds. Otherwise the remote record overwrites local data
			// right away.
			if (mergeResult.isLocalChanged) {
				Upload (mergeResult.data, (result) => {
					TalvoZa.Log.Info ("##BusinessDataSync##upload sync data result=" + result);
					if (result) {
						//覆盖本地数据
						mergeResult.data.ApplyToLocal ();
						LastSyncPurchaseItems = mergeResult.data.PurchaseRecordDic ();
					}
				});
			} else {
				TalvoZa.Log.Info ("##BusinessDataSync##cover local sync data");
				mergeResult.data.ApplyToLocal ();
				LastSyncPurchaseItems = mergeResult.data.PurchaseRecordDic ();
			}

        }, () =>
        {
			TalvoZa.Log.Info ("##BusinessDataSync##have no sync data");
			// There is no remote record yet, so the local record is uploaded as is and becomes the
			// baseline once the upload succeeds.
			Upload(BusinessSyncData.InitByLocal(), result =>
			{
				TalvoZa.Log.Info("##BusinessDataSync##upload sync data result=" + result);
				if (result)
                {
					LastSyncPurchaseItems = BusinessSyncData.InitByLocal().PurchaseRecordDic();
                }
            });
        }, () =>
		{
			TalvoZa.Log.Info ("##BusinessDataSync##download sync data connect error");
		});
	}

	/// <summary>
	/// Routes failures by code: 9 calls NoData when that callback is given, 4 or below calls
	/// NoConnect, and any other code passes null to result. Code 9 with no NoData callback also
	/// ends in result(null).
	/// </summary>
	private void Download(System.Action<BusinessSyncData> result, System.Action NoData, System.Action NoConnect)
	{
		FireBaseGragh.GetJsonFormFirebaseData (DataPath, (resultJson) => 
			{
				BusinessSyncData data = null;
				try {
					data = JsonConvert.DeserializeObject<BusinessSyncData>(resultJson);
					TalvoZa.Log.Info ("##BusinessDataSync## downlod success : " + resultJson);
				} catch (Exception e) {
					// The exception leaves data null, and result is still invoked with it.
					TalvoZa.Log.Error ("##BusinessDataSync## downlod exception : " + e.Message);
				}

				result.Invoke(data);
			},delegate(int code, string error) {
				TalvoZa.Log.Error ("##BusinessDataSync## downlod error : " + error);
				if (NoData != null && code == 9)
				{
					NoData.Invoke();
				}
				else if (code <= 4)
				{
					if (NoConnect != null)
					{
						NoConnect.Invoke();
					}
				}
				else
				{
					result.Invoke(null);
				}
			});
	}

	private void Upload(BusinessSyncData localData, System.Action<bool> result)
	{
		string upLoadJson = JsonConvert.SerializeObject (localData);
		TalvoZa.Log.Info ("##BusinessDataSync##upload sync data json= " + upLoadJson);
		//上传
		FireBaseGragh.UploadJsonToFirebaseData (DataPath, upLoadJson, result);
    }

	/// <summary>
	/// Adds up every item count; for example {a:2, b:3} gives 5, and null gives 0.
	/// </summary>
	public static int AllItemCount(Dictionary<string, int> items){
		if (items == null) {
			return 0;
		}

		var result = 0;
		foreach (var key in items.Keys) {
			result += items [key];
		}

		return result;
	}

	private class MergeResult{
		public BusinessSyncData data;
		public bool isLocalChanged;
	}

	/// <summary>
	/// With no baseline, all local counts are added to the remote record. With a baseline, only
	/// each positive difference between local and baseline is added. For example, local a=5,
	/// baseline a=3 and remote a=4 give remote a=6. Zero or negative differences are skipped, and
	/// keys found only on the remote side are kept.
	/// </summary>
	private static MergeResult MergeBusinessSyncData(BusinessSyncData local, BusinessSyncData web, Dictionary<string, int> lastItems)
    {
		MergeResult result = new MergeResult();
        //购买道具数据
		Dictionary<string , int> localItems = local.PurchaseRecordDic ();
		if (lastItems == null || lastItems.Count == 0) {
			if (localItems != null && localItems.Count > 0) {
				result.isLocalChanged = true;
				foreach (var key in localItems.Keys) {
					web.AddPurchaseRecord (key, localItems [key]);
				}
			}
		} else {
			if (localItems != null && localItems.Count > 0) {
				int addItemCount = 0;
				foreach (var key in localItems.Keys) {
					addItemCount = localItems [key];
					if (lastItems.ContainsKey (key)) {
						addItemCount -= lastItems [key];
					}
					if (addItemCount > 0) {
						result.isLocalChanged = true;
						web.AddPurchaseRecord (key, addItemCount);
					}
				}
			}
		}
		if (result.isLocalChanged) {
			DataManager dataManager = AppFacade.Instance.GetDataManager ();

			// ShopData is switched to the merged purchases only for the call to TaggingPlayer, so
			// the tag is computed from merged data. The original dictionary is then restored, so
			// local shop data does not change here.
			Dictionary<string, int> purchaseItems = dataManager.ShopData.PurchasedItems;
			dataManager.ShopData.PurchasedItems = web.PurchaseRecordDic();
            dataManager.BusinessData.TaggingPlayer();
			web.PlayerTag = dataManager.BusinessData.PlayerTag;
			dataManager.ShopData.PurchasedItems = purchaseItems;
        } 
        
        result.data = web;
        return result;
    }
}

public class BusinessSyncData
{
	[JsonProperty("PlayerTag")]
	public string PlayerTag{ get; set;}

	[JsonProperty("PurchaseRecord")]
	public string PurchaseRecord{ get; set;}

	/// <summary>
	/// Parses the JSON text each time it is called. A null parse result gives an empty dictionary.
	/// An exception is logged and the starting empty dictionary is returned, because the assignment
	/// never ran.
	/// </summary>
	public Dictionary<string, int> PurchaseRecordDic()
	{
		Dictionary<string, int> result = new Dictionary<string, int> ();
		try {
			result = JsonConvert.DeserializeObject<Dictionary<string, int>> (this.PurchaseRecord);
			if (result == null) {
				return new Dictionary<string, int> ();
			} else {
				return result;
			}
		} catch (Exception e) {
			TalvoZa.Log.Exception (e);
			return result;
		}
	}

	/// <summary>
	/// Adds the value to any existing count for the key and serializes the whole dictionary back
	/// into the text field.
	/// </summary>
	public void AddPurchaseRecord(string key, int value)
	{
		Dictionary<string, int> dic = PurchaseRecordDic ();
		if (dic.ContainsKey (key)) {
			dic[key] += value;

		} else {
			dic.Add (key, value);
		}
		PurchaseRecord = JsonConvert.SerializeObject (dic);
	}

	/// <summary>
	/// Uses the same "PurchasedItem" prefs key that ApplyToLocal writes to.
	/// </summary>
	public static BusinessSyncData InitByLocal()
	{
		var result = new BusinessSyncData();
		result.PlayerTag = AppFacade.Instance.GetDataManager ().BusinessData.PlayerTag;
		result.PurchaseRecord = CPlayerPrefs.GetString ("PurchasedItem", string.Empty);
		return result;
	}

    /// <summary>
    /// The raw JSON text goes into prefs, while ShopData gets the parsed dictionary. The tag is set
    /// before re-tagging so that re-tagging starts from the synced value.
    /// </summary>
    public void ApplyToLocal()
    {
		AppFacade.Instance.GetDataManager ().ShopData.PurchasedItems = PurchaseRecordDic ();
		CPlayerPrefs.SetString ("PurchasedItem", PurchaseRecord);
		AppFacade.Instance.GetDataManager ().BusinessData.PlayerTag = PlayerTag;
		AppFacade.Instance.GetDataManager ().BusinessData.ReTaggingPlayerOwingtoPay ();
    }
}
