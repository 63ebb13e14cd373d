/*
 * Reports player behaviour for analytics. Most static methods turn a game moment into a named
 * GameAnalytics event, with string parameters read at call time from the data manager behind
 * AppFacade.Instance, CUtils and PlayerInfoUtils. The Post… methods build a JSON object instead,
 * serialize it into one form field named "row" and send it through the download manager's
 * PostForm; several log a success or failure event from the callbacks. Several of those posts only
 * run when a string switch on SourceData.FileInit equals "true", and they store the device
 * identifier as the user id when none exists yet. Onboarding steps are gated per event name by
 * CUtils.CanReportCurrentPoint, and one event by a persisted CPlayerPrefs flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using TalvoZa;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// Every member is static, so callers report events without holding an instance, and no method
/// reads or writes per-object state.
/// </summary>
public class ReportDataManager : MonoBehaviour {

    /// <summary>
    /// Stripped from product ids before they are logged, so an id made of this prefix plus a suffix
    /// is reported as just the suffix. An id without the prefix passes through unchanged.
    /// </summary>
    private const string PRODUCT_ID_PREFIX = "com.wordguess.go.wordpuzzle.ios.us.";

    #region HttpResponseCallBack
	//----------------------- MailData -------------------
	static EventHandlerHTTPString HandlerParsePlayerMailIndex;
	/// <summary>
	/// Callback slots are paired per request kind: an EventHandlerHTTPString for the response text
	/// and an EventHandlerOnError for the failure. Being static, each slot is shared across the
	/// whole app rather than held per instance.
	/// </summary>
	static EventHandlerOnError HandlerParsePlayerMailIndexError;
	static EventHandlerHTTPString HandlerParsePlayerMailContent;
	static EventHandlerOnError HandlerParsePlayerMailContentError;
	//----------------------- PuthelperReview ---------------------
	static EventHandlerHTTPString HandlerUploadHelpData;
	static EventHandlerOnError HandlerUploadHelpErrorData;
	//--------------------------------------------------------------
	static EventHandlerHTTPString HandlerUploadImageData;
	static EventHandlerOnError HandlerUploadImageErrorData;
	//------------------------------------------------------------
	static EventHandlerHTTPString HandlerGetLevelWordCount;
	static EventHandlerOnError HandlerGetLevelWordCountError;
	//------------------------------------------------------------
	static EventHandlerHTTPString HandlerDownloadHelpReply;
	static EventHandlerOnError HandlerDownloadHelpReplyError;
	//------------------------------------------------------------
	static EventHandlerHTTPString HandlerDownloadHelpReplyItem;
	static EventHandlerOnError HandlerDownloadHelpReplyItemError;
	//--------------------------------------------------------------
	static EventHandlerHTTPString HandlerDownGiftCard;
	static EventHandlerOnError HandlerDownGiftCardError;
	//--------------------------------------------------------------
	static EventHandlerHTTPString HandlerGetBackCurrencyData;
	static EventHandlerOnError HandlerGetBackCurrencyDataError;
    #endregion



	// -----------------------------------------------------------------------------------
	public static void HomeGamePlay(){
		GameAnalytics.LogEvent("main_btn_play");
	}


	public static void ShopItemClick(IapItem itemType){
        // The event name itself carries the stripped product id, so each product produces its own
        // event name rather than a parameter on one shared event.
        GameAnalytics.LogEvent("shop_btn_" + itemType.productId.Replace(PRODUCT_ID_PREFIX,string.Empty));
	}

	public static void IAPSuccessPopup(IapItem itemType){
        // Logs the same event as the string overload below; this one takes the id from the
        // IapItem, and both strip the prefix the same way.
        GameAnalytics.LogEventWithParameters("iapsuccess_popup",new Dictionary<string, string>{	{ "iapType",itemType.productId.Replace(PRODUCT_ID_PREFIX,string.Empty)} });
    }

    public static void IAPSuccessPopup(string id){
        // A null id throws here, because Replace is called on it directly.
        GameAnalytics.LogEventWithParameters("iapsuccess_popup",new Dictionary<string, string>{ { "iapType",id.Replace(PRODUCT_ID_PREFIX,string.Empty)} });
    }

	public static void DailyGiftPopup(){
		GameAnalytics.LogEvent("main_dailygift_popup");
	}


	public static void DailyGiftGetSuccess(bool isCoin){
		// Only two outcomes are reported: true gives "coin", and false gives "hint".
		string reward = "coin";
		if (!isCoin) {
			reward = "hint";
		} 
		GameAnalytics.LogEventWithParameters("main_dailygift_click",new Dictionary<string, string>{	{ "Type", reward} });
	}

	public static void RewardVideoPopup(){
		// The absLevel parameter is the highest unlocked absolute level, turned into text.
		// shoptype and adclass let the popup, click and played events of this reward video be
		// split by shop variant and player tag.
		string abslevel = AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsUnlockLevel.ToString();
        GameAnalytics.LogEventWithParameters("ad_addgem_popup", new Dictionary<string, string>{ 
            { "absLevel",abslevel},
            { "shoptype",CUtils.GetShopType()},
            { "adclass",AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });
	}

	public static void PurchedInfo(){
		// The group number gets a "Group" prefix, so ad group 3 is sent as "Group3".
		// ShopItemPurchaserSuccess builds the same value.
		GameAnalytics.LogEventWithParameters("pay_group",new Dictionary<string, string>{	{ "paygroup", "Group" + CUtils.GetPlayerADGroup() } });
	}

	public static void ShopDialogOpenSuccess(){
		GameAnalytics.LogEvent("shop_popup");
	}

	public static void RewardVideoButtonClick(){
		GameAnalytics.LogEventWithParameters("ad_addgem", new Dictionary<string, string>{ { "absLevel",AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString()},
            { "shoptype",CUtils.GetShopType()},{ "adclass",AppFacade.Instance.GetDataManager().BusinessData.PlayerTag} } );
	}

	public static void RewardVedioPlaySuccess(){
		string abslevel = AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsUnlockLevel.ToString();
		// Carries the same three parameters as RewardVideoPopup and RewardVideoButtonClick, so the
		// three steps of one reward video can be compared on equal keys.
		GameAnalytics.LogEventWithParameters("ad_addgem_played", new Dictionary<string, string>{ { "absLevel",abslevel},
            { "shoptype",CUtils.GetShopType()},{ "adclass",AppFacade.Instance.GetDataManager().BusinessData.PlayerTag} } );
	}

	public static void Loading_level(){
		string abslevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString();
        // A dynamic level is reported as "hard" and any other level as "normal". The same mapping
        // is repeated in several events below.
        string leveltype = AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel ? "hard" : "normal";
        GameAnalytics.LogEventWithParameters("loading_level",new Dictionary<string, string>{	{ "absLevel", abslevel},
            {"leveltype",leveltype}
        });
	}
		

	public static void PlaySceneSortButtonClick(string subWordIndex, string levelIndex){
		string abslevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString();
		// Only the current unlock level is sent with this event.
		GameAnalytics.LogEventWithParameters("gameplay_btn_sort",new Dictionary<string, string>{	{ "absLevel", abslevel} } );
	}

	public static void PlaySceneHintButtonClick(HintPayType payType){
		string abslevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString();

		string payTypeString = string.Empty;

		// SALE maps to "sale" and NEED_COIN to "normal". Every other pay type, including any added
		// to the enum later, falls through to "free".
		if (payType == HintPayType.SALE) {
			payTypeString = "sale";
		} else if (payType == HintPayType.NEED_COIN) {
			payTypeString = "normal";
		} else {
			payTypeString = "free";
		}


        string leveltype = AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel ? "hard" : "normal";
		GameAnalytics.LogEventWithParameters("gameplay_btn_hint",new Dictionary<string, string>{	
			{ "absLevel", abslevel},
			{ "cost_type", payTypeString},
            {"leveltype",leveltype},
            { "multiple", AppFacade.Instance.GetDataManager().BusinessData.HintDouble.ToString()} });

        // In daily-challenge mode the same click also records the challenge-specific hint event,
        // so one hint tap can produce two events.
        if (AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Daily) {
		    PlayerDailyHint();
        }
	}

	public static void PlaySceneShopButtonClick(){
		GameAnalytics.LogEvent("gameplay_btn_shop");
	}


	public static void FBLogPurchase(string purchaseAmount, string local){
        // A thin pass-through to FacebookAnalytics, kept here so purchase reporting goes through
        // this class too.
        FacebookAnalytics.LogPurchase(purchaseAmount, local);
	}

	public static void WordLevelWin(string absLevelNum){
        string leveltype = AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel ? "hard" : "normal";
        GameAnalytics.LogEventWithParameters("levelwin_popup",new Dictionary<string, string>{	
            { "abslevel", absLevelNum},
            { "leveltype",leveltype}
        });

        // int.Parse throws on text that isn't an integer, after the GameAnalytics event has
        // already been sent. The Facebook SDK level event fires only when the level is exactly 30,
        // with no value to sum.
        if (int.Parse(absLevelNum) == 30) {
            FB.LogAppEvent("fb_mobile_level_achieved", null, new Dictionary<string, object>(){
                {"fb_level",absLevelNum}
            });
        }
	}


	public static void ExtraWordFindCount(string subWordNum, string levelNum, string absLevelNum, string count){
		// The parameter key "find count" contains a space; dashboards have to match it exactly.
		GameAnalytics.LogEventWithParameters("extraword_find",new Dictionary<string, string>{	{ "abslevel", absLevelNum}, { "find count", count} });
	}

	public static void GetExtraWordReward(string extraTarget){
        // Reads the unlock level at call time rather than taking it from the caller, unlike
        // ExtraWordFindCount.
        GameAnalytics.LogEventWithParameters("extraword_rewardget",new Dictionary<string, string>{	{ "abslevel",  AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            { "extra target", extraTarget} });
	}


	public static void Backtogame(){
		GameAnalytics.LogEvent("Backtogame");
	}

	public static void InitLocalNotification(){
		GameAnalytics.LogEvent("InitLocalNotification");
	}

	public static void PlayerGetGiftCoin(){
		GameAnalytics.LogEventWithParameters("fb_inbox_receive",new Dictionary<string, string>{	{"GiftType", "send"}});
	}

	public static void FirstNoCoin(){
		// The persisted flag is set only after the event is sent, so the event goes out once per
		// stored preferences, on the first call where the flag is still false.
		if(!CPlayerPrefs.GetBool("FirstNoCoin",false)) {
			string abslevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString();
			GameAnalytics.LogEventWithParameters("Firstnocoin",new Dictionary<string, string>{	{ "abslevel", abslevel} });
			CPlayerPrefs.SetBool("FirstNoCoin",true);
		}
	}

	public static void InBoxClick(){
		GameAnalytics.LogEvent("fb_btn_inbox");
	}


	public static void PostPurchaseData(string productID, string abslevel){
        // Forwards only the product id; the server row is built entirely in PostPurchaseData_User.
        PostPurchaseData_User(productID);
	}
	public static void PostPurchaseData_User(string productID){
		string mOs=string.Empty;
		mOs = "Android";

		// Builds one purchase row: the advertising id from IronSourceAgent, the app version and
		// identifier, the Facebook id and email held in FireBaseData, and the price that
		// BusinessData resolves for the product.
		JObject data = new JObject();
		data ["deviceid"] = IronSourceAgent.GetIDFA();
		data ["version"] = Application.version;
        data ["appid"] = Application.identifier;
		data ["platform"] = mOs;

		data ["fbid"] = AppFacade.Instance.GetDataManager().FireBaseData.FBUserID;
		data ["email"] = AppFacade.Instance.GetDataManager().FireBaseData.FBUserEmail;

		data ["money"] = AppFacade.Instance.GetDataManager().BusinessData.GetPrice(productID);

		WWWForm form = new WWWForm();
		form.AddField("row", data.ToString());
		// Both callbacks are empty, so neither success nor failure of this post is observed
		// anywhere. Only the row itself is written to the local log afterwards.
		AppFacade.Instance.GetDownloadManager().PostForm("http://reports.tracking.example/words/insert/billbuy",
			form,(string text, Dictionary<string,string> responseHeaders ) =>{},
			(string error) =>{});
		Log.Info(data.ToString());
	}

    public static void PostUserWordListData(List<string> wordList, string word) {
        // 每日挑战的wordList不上传
        if (AppFacade.Instance.GetDataManager().LevelData.gameMode == LevelData.GameMode.Daily) {
            return;
        }
        // Joins the words with commas and no trailing separator, so ["a","b","c"] becomes "a,b,c"
        // and an empty list becomes an empty string.
        string wordNum = string.Empty;
        for (int i = 0; i < wordList.Count; i++) {
            wordNum += wordList[i];
            if (i != wordList.Count - 1) {
                wordNum += ",";
            }
        }
        Debug.LogError("wordN : " + wordNum);
        
        JObject wordInfo = new JObject();
        // When no user id is stored yet, the device's unique identifier is saved as the id, so
        // later posts from this device send the same userid.
        if (CUtils.GetUserID().Length == 0) {
            CUtils.SetUserID(SystemInfo.deviceUniqueIdentifier);
        }
        TimeSpan t1 = DateTime.UtcNow - (new DateTime(1970, 1, 1, 0, 0, 0, 0));
        Int64 nums = Convert.ToInt64(t1.TotalSeconds);
        wordInfo["userid"] = CUtils.GetUserID();
        wordInfo["version"] = Application.version;
        wordInfo["levelNum"] = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel;
        wordInfo["levelType"] = AppFacade.Instance.GetDataManager().LevelData.CurrentLevelType.ToString();
        wordInfo["appid"] = Application.identifier;
        wordInfo["wordVersion"] = CUtils.GetWordVersionInfo();
        wordInfo["wordN"] = wordNum;
        // The word passed in is run through DESEncrypt.DesDecrypt before it is sent, so callers
        // must pass it in its encrypted form.
        wordInfo["word"] = DESEncrypt.DesDecrypt(word);

        WWWForm form = new WWWForm();
        form.AddField("row", wordInfo.ToString());
        // Unlike the purchase post, both outcomes are written to the local log with an "Insert
        // List:" prefix.
        AppFacade.Instance.GetDownloadManager().PostForm("http://reports.tracking.example/words/insertwordlist",
                                                         form,
                                                         (string text, Dictionary<string,string> responseHeaders) => {
                                                             Log.Info("Insert List:" + text);
                                                         },
                                                         (string error) => {
                                                             Log.Error("Insert List:" + error);
                                                         });

        Log.Info(wordInfo.ToString());
    }

	public static void PostUseExceptoin_new(string errortype, string errorlog){
		JObject data = new JObject();
		data ["appName"] = Application.identifier;
		data ["version"] = Application.version;
		data ["errorType"] = errortype;
		data ["errorLog"] = errorlog;
		data ["appOS"] = "ANDROID";
		// The payload is built before this check, but nothing is sent when the download manager is
		// not available yet, for example during early startup.
		if (AppFacade.Instance.GetDownloadManager () == null) {
			return;
		}
		// ConsoleManager._instacne must exist when this runs, because its AppIsRelease flag
		// chooses the buildType label.
		if (ConsoleManager._instacne.AppIsRelease == false) {
			data ["buildType"] = "debug";
		} else {
			data ["buildType"] = "release";
		}

        string postInfo = data.ToString();

		WWWForm form = new WWWForm();
		form.AddField("row", data.ToString());
		AppFacade.Instance.GetDownloadManager().PostForm("http://tracking.example/words/insertunitylog",
			form,(string text, Dictionary<string,string> responseHeaders ) =>{},
			(string error) =>{});
	}


	public static void PostUseHint_new(string abslevel, string hintType){
		// 获取 json对象
		if (AppFacade.Instance.GetDataManager ().SourceData == null) {
			return;
		}
		if (AppFacade.Instance.GetDataManager ().SourceData.FileInit.HinkClick != "true") {
			return;
		}
		string gameModeString = "Normal";
		if (AppFacade.Instance.GetDataManager ().LevelData.gameMode == LevelData.GameMode.Daily) {
			gameModeString = "Daily";
		}

		// The inserthint event is logged as soon as the guards pass, so its count can be compared
		// with the success and failure events sent from the callbacks.
		GameAnalytics.LogEvent("inserthint");
		JObject data = new JObject();
		if (CUtils.GetUserID().Length == 0) {
			CUtils.SetUserID (SystemInfo.deviceUniqueIdentifier);
		}
		// Seconds since the Unix epoch in UTC: ninety seconds after midnight on the epoch day
		// gives "90". Convert.ToInt64 rounds the fractional seconds to the nearest whole second
		// rather than truncating them.
		TimeSpan t1 = DateTime.UtcNow - (new DateTime (1970, 1, 1, 0, 0, 0, 0));
		Int64 nums = Convert.ToInt64 (t1.TotalSeconds);
		data ["userid"] = CUtils.GetUserID ();
		data ["time"] = nums.ToString();
		data ["version"] = Application.version;
        data["appid"] = Application.identifier;

        data ["levelNum"] = abslevel;
        data ["levelType"] = AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel ? gameModeString : "hard";

        string userTy = "free";
        // A player counts as "pay" once their total spend is above zero; a spend of exactly 0
        // stays "free". The same rule recurs in the other user posts below.
        if (AppFacade.Instance.GetDataManager().BusinessData.PlayerCostAllMoneyNums > 0.0f) {
            userTy = "pay";
        }
        data ["userType"] = userTy;

		// 添加语言 region
        data ["language"] = Language.settings.defaultLangCode;
		// Here "language" carries the language code and "region" carries the country code from
		// CUtils.
		data ["region"] = CUtils.GetCountryCode ();

		data ["hintType"] = hintType;

        data ["wordVersion"] = CUtils.GetWordVersionInfo ();

		string text = data.ToString();

		WWWForm form = new WWWForm();
		form.AddField("row", data.ToString());
		// The success and failure outcomes are reported through GameAnalytics.fabridLogEvent, not
		// through the LogEvent path used by the other events.
		AppFacade.Instance.GetDownloadManager().PostForm("http://tracking.example/words/inserthint",
			form,(string text2, Dictionary<string,string> responseHeaders ) =>{
				GameAnalytics.fabridLogEvent("inserthint_successful");
			},
			(string error) =>{
				GameAnalytics.fabridLogEvent("inserthint_failed");
			});
	}

	public static void PostUser_new(){
		// Skipped until the source data is loaded and its UserLogin switch reads exactly "true".
		IronSourceData data = AppFacade.Instance.GetDataManager ().SourceData;
		if (data == null){
			return;
		}
        if (data.FileInit.UserLogin != "true"){
			return;
		}

		GameAnalytics.fabridLogEvent ("PostUser_new");
		JObject dataUser = new JObject();
		if (CUtils.GetUserID().Length == 0) {
			CUtils.SetUserID (SystemInfo.deviceUniqueIdentifier);
		}
		TimeSpan t1 = DateTime.UtcNow - (new DateTime (1970, 1, 1, 0, 0, 0, 0));
		Int64 nums = Convert.ToInt64 (t1.TotalSeconds);

		string userTy = "free";
		if (AppFacade.Instance.GetDataManager().BusinessData.PlayerCostAllMoneyNums > 0.0f) {
			userTy = "pay";
		}
		dataUser ["userid"] = CUtils.GetUserID ();
		dataUser ["time"] = nums.ToString ();
        // Formatting .Date drops the time of day, so the HH part of installTime is always "00".
        dataUser ["installTime"] = AppFacade.Instance.GetDataManager().PlayerData.InstallAppTime.Date.ToString("yyyy-MM-dd-HH");
        dataUser["region"] = Language.settings.defaultLangCode;
		dataUser ["version"] = Application.version;
        dataUser["appid"] = Application.identifier;
		dataUser ["userType"] = userTy;

		string text = dataUser.ToString();

		WWWForm form = new WWWForm();
		form.AddField("row", dataUser.ToString());
		AppFacade.Instance.GetDownloadManager().PostForm("http://tracking.example/words/insertuser",
			form,(string text2, Dictionary<string,string> responseHeaders ) =>{
				GameAnalytics.fabridLogEvent ("PostUser_successful");
			},
			(string error) =>{
				GameAnalytics.fabridLogEvent ("PostUser_failed");
			});
	}

	public static void PostUser_TagChange(){
		// The only guard is that source data exists; no FileInit switch is checked, so tag changes
		// are posted even when the other user posts are switched off.
		IronSourceData data = AppFacade.Instance.GetDataManager ().SourceData;
		if (data == null){
			return;
		}
		JObject dataUser = new JObject();
		if (CUtils.GetUserID().Length == 0) {
			CUtils.SetUserID (SystemInfo.deviceUniqueIdentifier);
		}
		TimeSpan t1 = DateTime.UtcNow - (new DateTime (1970, 1, 1, 0, 0, 0, 0));
		Int64 nums = Convert.ToInt64 (t1.TotalSeconds);

		string userTy = "free";
		if (AppFacade.Instance.GetDataManager().BusinessData.PlayerCostAllMoneyNums > 0.0f) {
			userTy = "pay";
		}
		dataUser ["userid"] = CUtils.GetUserID ();
		dataUser ["time"] = nums.ToString ();
		dataUser ["region"] = Language.settings.defaultLangCode;
		dataUser ["version"] = Application.version;
        dataUser["appid"] = Application.identifier;
		dataUser ["userType"] = userTy;
		// Sends the first tag the player received alongside the install day, so the server can set
		// it against the current userType.
		dataUser ["userFirstType"] = AppFacade.Instance.GetDataManager().BusinessData.FirstTag;
		dataUser ["firstDate"] = AppFacade.Instance.GetDataManager().PlayerData.InstallAppTime.Date.ToString("yyyy-MM-dd-HH");

		string text = dataUser.ToString();

		WWWForm form = new WWWForm();
		form.AddField("row", dataUser.ToString());
		AppFacade.Instance.GetDownloadManager().PostForm("http://tracking.example/words/insertuserchange",
			form,(string text2, Dictionary<string,string> responseHeaders ) =>{
				GameAnalytics.fabridLogEvent ("PostUser_ChangeTag_successful");
			},
			(string error) =>{
				GameAnalytics.fabridLogEvent ("PostUser_ChangeTag_failed");
			});
	}

	public static void PostUserBuy_new(string buyItem){
		// The first four guards stop both posts. PostUserBuy_new_idfa is then sent before the
		// PlayerPay switch is read here, but it checks that switch itself, so with the switch off
		// neither row is sent. With the switch on, the price row goes out before the buy row.
		if (AppFacade.Instance.GetDataManager().SourceData == null) {
			return;
		}
		if (AppFacade.Instance.GetDataManager().LevelData == null) {
			return;
		}
		if (AppFacade.Instance.GetDataManager().BusinessData == null) {
			return;
		}
        if(AppFacade.Instance.GetDataManager().SourceData.FileInit==null)
        {
            return;
        }
        PostUserBuy_new_idfa(buyItem);
        if (AppFacade.Instance.GetDataManager().SourceData.FileInit.PlayerPay != "true")
        {
            return;
        }
        if (AppFacade.Instance.GetDataManager().LevelData == null)
        {
            return;
        }
        if (AppFacade.Instance.GetDataManager().PlayerData == null)
        {
            return;
        }
        if (AppFacade.Instance.GetDataManager().CurrencyData == null)
        {
            return;
        }


		GameAnalytics.fabridLogEvent ("PostUserBuy_new");
		JObject data = new JObject();
		if (CUtils.GetUserID().Length == 0) {
			CUtils.SetUserID (SystemInfo.deviceUniqueIdentifier);
		}
		TimeSpan t1 = DateTime.UtcNow - (new DateTime (1970, 1, 1, 0, 0, 0, 0));
		Int64 nums = Convert.ToInt64 (t1.TotalSeconds);
		string userTy = "free";
		if (AppFacade.Instance.GetDataManager().BusinessData.PlayerCostAllMoneyNums > 0.0f) {
			userTy = "pay";
		}

		data ["userid"] = CUtils.GetUserID ();
		data ["time"] = nums.ToString ();
		data ["buyItem"] = buyItem;
		// buyLevel is the highest unlocked level, leftCoin is the balance at the moment of
		// reporting, and userType carries the BusinessData PlayerTag.
		data ["buyLevel"] = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        data["installTime"] = AppFacade.Instance.GetDataManager().PlayerData.InstallAppTime.Date.ToString("yyyy-MM-dd-HH");
		data ["region"] = CUtils.GetCountryCode ();
		data ["version"] = Application.version;
        data["appid"] = Application.identifier;
		data ["leftCoin"] = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;
		data ["userType"] = AppFacade.Instance.GetDataManager().BusinessData.PlayerTag;

		TalvoZa.Log.Info(data.ToString());
		string text = data.ToString();

		WWWForm form = new WWWForm();
		form.AddField("row", data.ToString());
        AppFacade.Instance.GetDownloadManager ().PostForm ("http://tracking.example/words/insertbuyv2", form, (string text2, Dictionary<string, string> responseHeaders) => {
				GameAnalytics.fabridLogEvent ("PostUserBuy_successful");
			},
			(string error) => {
				GameAnalytics.fabridLogEvent ("PostUserBuy_failed");
			});
	}

	public static void PostUserBuy_new_idfa(string buyItem) {
		// Checks every link in the chain from AppFacade.Instance down to FileInit, because it is
		// public and can be called on its own as well as from PostUserBuy_new.
		if (AppFacade.Instance == null) {
			return;
		}
		if (AppFacade.Instance.GetDataManager().SourceData == null) {
			return;
		}
		if (AppFacade.Instance.GetDataManager().SourceData.FileInit == null) {
			return;
		}
		if (AppFacade.Instance.GetDataManager().SourceData.FileInit.PlayerPay != "true") {
			return;
		}
		if (AppFacade.Instance.GetDataManager().BusinessData == null) {
			return;
		}

		GameAnalytics.fabridLogEvent ("PostUserBuy_new_idfa");
		JObject data = new JObject();
		data ["deviceId"] = IronSourceAgent.GetIDFA();
		// The price is resolved for the product id and sent as text, together with the advertising
		// id and a fixed platform label.
		data ["price"] = AppFacade.Instance.GetDataManager().BusinessData.GetPrice(buyItem).ToString();
		data ["platform"] = "Android";

		string text = data.ToString();

		WWWForm form = new WWWForm();
		form.AddField("row", data.ToString());
		AppFacade.Instance.GetDownloadManager().PostForm("http://tracking.example/words/insertprice",
			form,(string text2, Dictionary<string,string> responseHeaders ) =>{
				GameAnalytics.fabridLogEvent ("PostUserBuy_new_idfa_successful");
			},
			(string error) =>{
				GameAnalytics.fabridLogEvent ("PostUserBuy_new_idfa_failed");
			});
	}

	public static void PostUserPassLevel_new(DateTime start, DateTime complete){
		// Requires the data manager, the source data and its FileInit, and the PassLevel switch
		// must read exactly "true". LevelData and BusinessData are read without their own null
		// checks.
		if (AppFacade.Instance.GetDataManager() == null) {
			return;
		}
		if(AppFacade.Instance.GetDataManager ().SourceData == null ||AppFacade.Instance.GetDataManager ().SourceData.FileInit == null){
			return;
		}
		if (AppFacade.Instance.GetDataManager ().SourceData.FileInit.PassLevel != "true") {
			return;
		}
			GameAnalytics.fabridLogEvent ("PostUserPassLevel_new");
			JObject data = new JObject ();
			if (CUtils.GetUserID().Length == 0) {
				CUtils.SetUserID (SystemInfo.deviceUniqueIdentifier);
			}
			TimeSpan t1 = DateTime.UtcNow - (new DateTime (1970, 1, 1, 0, 0, 0, 0));
			Int64 nums = Convert.ToInt64 (t1.TotalSeconds);
			string userTy = "free";
			if (AppFacade.Instance.GetDataManager ().BusinessData.PlayerCostAllMoneyNums > 0.0f) {
				userTy = "pay";
			}

			data ["userid"] = CUtils.GetUserID ();
        string leveltype = AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel ? "hard" : "normal";
        data ["levelType"] = leveltype;
			data ["levelNum"] = AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsLevel;
			// DateTime.ToString() with no format uses the device's current culture, so the start
			// and completion text can differ in layout between devices.
			data ["levelStart_at"] = start.ToString ();
			data ["levelComplete_at"] = complete.ToString ();
			data ["region"] = Language.settings.defaultLangCode;
			data ["version"] = Application.version;
            data["appid"] = Application.identifier;
			data ["userType"] = userTy;
			data ["wordVersion"] = CUtils.GetWordVersionInfo ();
			string text = data.ToString();

			WWWForm form = new WWWForm();
			form.AddField("row", data.ToString());
			AppFacade.Instance.GetDownloadManager ().PostForm ("http://tracking.example/words/insertlevel", form, (string text2, Dictionary<string, string> responseHeaders) => {
				GameAnalytics.fabridLogEvent ("PostUserPassLevel_successful");
			},
				(string error) => {
					GameAnalytics.fabridLogEvent ("PostUserPassLevel_failed");
				});
	}

	public static void PlayerLogin(){
        // All values are gathered before any event is sent, so the three events from one login
        // share the same snapshot of level, balance and day counts.
        float totalCost = AppFacade.Instance.GetDataManager().BusinessData.PlayerCostAllMoneyNums;
        string abslevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString();
        int currentBalance = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;
        string twoPayIntervalDays = AppFacade.Instance.GetDataManager().BusinessData.PlayerDistanceInTwoPay.ToString();
        string loginDistanceDay = PlayerInfoUtils.GetLoginDistanceTime().ToString();
        string loginContinueDay = PlayerInfoUtils.GetLoginContinueDay().ToString("0");
        string unlockLevels = PlayerInfoUtils.GetNearLoginUnlockLevels().ToString();
		GameAnalytics.LogEventWithParameters("user_active",new Dictionary<string, string>{	{ "abslevel",  abslevel},
            { "usergroup", CUtils.GetUserType()},
            { "adclass", AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });

        // Sent after user_active and before the buyer split below, so the first-open event only
        // fires from a login report.
        Firstopen();

		// Any spend above zero selects the player_shoped event. Both branches send the same six
		// parameters, so only the event name tells buyers from non-buyers.
		if (totalCost > 0) {
            GameAnalytics.LogEventWithParameters("player_shoped",new Dictionary<string, string>{	{ "abslevel",  abslevel},
                { "remaincoins", currentBalance.ToString() },
                { "pay_interval_day", twoPayIntervalDays },
                { "Login_interval_day", loginDistanceDay },
                { "login_continue_day", loginContinueDay },
                { "lastday_passlevel", unlockLevels}
            });
		}else{
            GameAnalytics.LogEventWithParameters("player_not_shoped",new Dictionary<string, string>{	{ "abslevel",  abslevel},
                { "remaincoins", currentBalance.ToString() } ,
                { "pay_interval_day", twoPayIntervalDays },
                { "Login_interval_day", loginDistanceDay },
                { "login_continue_day", loginContinueDay },
                { "lastday_passlevel", unlockLevels}
            });
		}
	}

	/// <summary>
	/// Both values are sent as the caller passes them; the time unit is whatever the caller
	/// measured.
	/// </summary>
	public static void GameTimeSpendLevel(int absLevel, int spend){
        GameAnalytics.LogEventWithParameters("level_time",new Dictionary<string, string>{	
            { "abslevel", absLevel.ToString()},
            { "time", spend.ToString()}
        });
	}

	public static void PlayerHintCostMutile(){

		int dou = AppFacade.Instance.GetDataManager().BusinessData.HintDouble;

		// Comparing the text of the multiplier with "2" returns early when the multiplier is 2; a
		// multiplier of 3 is logged with "3".
		if (dou.ToString().Equals("2")) {
			return;
		}
		GameAnalytics.LogEventWithParameters("user_hint_double", new Dictionary<string, string>{	{ "multiple", AppFacade.Instance.GetDataManager().BusinessData.HintDouble.ToString() },
			{ "user_type", AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}} );
	}

	public static void RateDialogOut(){
		// Tolerates a missing data manager or business data by sending an empty user_type.
		// AppFacade.Instance itself must still exist.
		DataManager dataManager = AppFacade.Instance.GetDataManager();

		string userGTpye = string.Empty;
		if(dataManager!=null && dataManager.BusinessData!=null){
			userGTpye = dataManager.BusinessData.PlayerTag;
		}

        GameAnalytics.LogEventWithParameters("rate_popup",new Dictionary<string, string>{	{ "user_type", userGTpye } });
	}

	public static void PlayerClickRate(){

		DataManager dataManager = AppFacade.Instance.GetDataManager();

		string userGTpye = string.Empty;
		if(dataManager!=null && dataManager.BusinessData!=null){
			userGTpye = dataManager.BusinessData.PlayerTag;
		}

        GameAnalytics.LogEventWithParameters("rate_click",new Dictionary<string, string>{	{ "user_type", userGTpye } });
	}

	public static void LocalNoticeClick(){
		GameAnalytics.LogEvent("local_notice_click");
	}

	public static void LocalNoticeSend(){
		GameAnalytics.LogEvent("local_notice_send");
	}

	public static void SendDailyNotification(){
	}

	/// <summary>
	/// Concatenating a bool with an empty string sends "True" or "False".
	/// </summary>
	public static void UnityReceivedAndroidVideoChanged(bool bol){
		GameAnalytics.LogEventWithParameters("unity_onRewardedVideoAvailabilityChanged",new Dictionary<string, string>{	{ "value", bol+string.Empty} });
	}


	public static void PlayerChangePay(string iaptype){
		try {
			string passleveldaynum = string.Empty;
			try {
				// The average is an integer division, so 25 passed levels over 10 login days gives
				// "2". When GetLoginDays returns 0, the division throws, the inner catch logs the
				// error, and the event still goes out with an empty average.
				int level = PlayerInfoUtils.GetPassLevelDay () / PlayerInfoUtils.GetLoginDays ();
				passleveldaynum = level.ToString();
			} catch (Exception ee) {
                TalvoZa.Log.Error("PlayerChangePay");
			}

			// The outer try catches anything thrown while building this event, such as missing
			// level, business or player data, and writes a local error instead of letting it reach
			// the purchase flow.
			GameAnalytics.LogEventWithParameters("free_change_pay", new Dictionary<string, string> {
				{ "abslevel", AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsUnlockLevel.ToString () },
				{ "firstpay_day", (CUtils.GetDays ()).ToString () },
				{ "pay_interval_day", AppFacade.Instance.GetDataManager ().BusinessData.PlayerDistanceInTwoPay.ToString () },
				{ "IAPTYPE",iaptype},
				{ "openshop_num", AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes.ToString()},
				{ "login_continue_day", PlayerInfoUtils.GetLoginContinueDay().ToString()},
				{ "passlevel_day_average", passleveldaynum},
				{ "shop_iap_btn", AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes.ToString()},
				{ "ad_shop", PlayerInfoUtils.Get_ad_video_completedTimes().ToString()}
			});
		} catch (Exception e) {
          TalvoZa.Log.Error("PlayerChangePay2");
		}
	}

	public static void PlayerFreeTransShoped(string iaptype) {
        // The two events are built in separate try blocks, so a failure building free_change_pay_1
        // is logged with its stack trace and free_change_pay_2 is still attempted.
        TalvoZa.Log.Info("-------------------------------------------------------------------------------------------------------------");
        try {
			GameAnalytics.LogEventWithParameters("free_change_pay_1", new Dictionary<string, string> {
				{ "firstpay_day", (CUtils.GetDays ()).ToString () },
				//					PlayerInfoUtils.GetLoginDistanceTime() 与上次登录时间间隔
				{ "newlogin_int_date", PlayerInfoUtils.GetLoginDistanceTime().ToString()},
				{ "pay_interval_day", AppFacade.Instance.GetDataManager ().BusinessData.PlayerDistanceInTwoPay.ToString () },
				{ "abslevel", AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsUnlockLevel.ToString () },
				{ "openshop_num", AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes.ToString()},
				{ "IAPTYPE",iaptype},
				{ "shop_iap_btn", AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes.ToString()}
			});
		} catch (Exception e) {
			GameAnalytics.LogEvent("free_change_pay1_error");
            TalvoZa.Log.Error("free_change_pay Error");
            TalvoZa.Log.Error(e.StackTrace);
		}
		try{
//					PlayerInfoUtils.GetPassLevelDay() 安装至今通关关卡数
			string passleveldaynum = string.Empty;
			try {
				// Same integer average as PlayerChangePay; a zero login-day count leaves it empty,
				// and here nothing is logged for it.
				int level = PlayerInfoUtils.GetPassLevelDay () / PlayerInfoUtils.GetLoginDays ();
				passleveldaynum = level.ToString();
			} catch (Exception ee) {
			}

			GameAnalytics.LogEventWithParameters("free_change_pay_2", new Dictionary<string, string> {
				{ "install_date", AppFacade.Instance.GetDataManager ().PlayerData.InstallAppTime.Date.ToString("yyyy-MM-dd-HH") },

				{ "passlevel_day1", PlayerInfoUtils.Get1stWeekPassLevel(1) + "" },
				{ "passlevel_day2", PlayerInfoUtils.Get1stWeekPassLevel(2) + "" },
				{ "passlevel_day3", PlayerInfoUtils.Get1stWeekPassLevel(3) + "" },
				{ "passlevel_day4", PlayerInfoUtils.Get1stWeekPassLevel(4) + "" },
				{ "passlevel_day5", PlayerInfoUtils.Get1stWeekPassLevel(5) + "" },
				{ "login_continue_day", PlayerInfoUtils.GetLoginContinueDay().ToString()},
				{ "passlevel_day_average", passleveldaynum},
				{ "keeplogingamedays", PlayerInfoUtils.keeplogingamedays.ToString ()},
				{ "keeplogingamedays_max", PlayerInfoUtils.keeplogingamedays_max.ToString ()},
				{ "opengametimes", AppFacade.Instance.GetDataManager (). PlayerData.PlaerOpenGameTimes.ToString ()},
				{ "abslevel", AppFacade.Instance.GetDataManager ().LevelData.CurrentAbsUnlockLevel.ToString ()},
				{ "usehint_avg", PlayerInfoUtils.usehint_avg.ToString ()},
				{ "retrytimes_avg", PlayerInfoUtils.retry_timers_aug.ToString () },
			});
		}catch(Exception e){
			GameAnalytics.LogEvent("free_change_pay2_error");
            TalvoZa.Log.Error("free_change_pay Error");
		}
	}

	public static void FacebookLogin(){
		GameAnalytics.LogEvent("fb_btn_login");
	}
    public static void RankDialogPop(){
		GameAnalytics.LogEvent("game_rank_popup");
    }
    public static void RankGetGift(int ranktype) {
        GameAnalytics.LogEventWithParameters("game_rank_reward", new Dictionary<string, string> { { "type", ranktype.ToString()} });
	}

	public static void FacebookHomeFriend(){
		GameAnalytics.LogEvent("fb_btn_rank");
	}

	public static void FacebookLoginSuccess(){
		GameAnalytics.LogEvent("fb_loginseccess");
	}
	public static void FacebookInviteFriend(){
		GameAnalytics.LogEvent("fb_friendlist_popup");
	}
	public static void FacebookShare(string type){
        GameAnalytics.LogEventWithParameters("fb_btn_share", new Dictionary<string, string> { { "type", type} });
	}

	public static void PlayerLanGuageError(string language,string language2){
		GameAnalytics.LogEventWithParameters("PlayerLanGuageError", new Dictionary<string, string> { { "nativalanguage", language }, {"uselanguage" ,language2} });
	}
	public static void PlayerWordLoadError(){
		GameAnalytics.fabridLogEvent("PlayerWordLoadError");
	}
	public static void LanguageMayBeError(){
		//判断系统语言
		string phonelang = string.Empty;
		// Only French and German are told apart; every other system language counts as "EN".
		if (Application.systemLanguage == SystemLanguage.French) {
			phonelang = "FR";
		} else if (Application.systemLanguage == SystemLanguage.German) {
			phonelang = "DE";
		} else {
			phonelang = "EN";
		}
		//判断第一次游戏语言表和使用的语言表
		//游戏使用语言(wordinfo判断出来的语言表)
		//第一次游戏语言
		int str_last_type = CPlayerPrefs.GetInt("Player_Languages_info_word");
		string str_cur_type = string.Empty;
		if (str_last_type == 1) {
			str_cur_type = "FR";
		} else if (str_last_type == 2) {
			str_cur_type = "DE";
		} else if (str_last_type == 0) {
			str_cur_type = "EN";
		}
        // Reported unless the phone language, the stored language and the default language code
        // are all equal. For example, a French phone with stored index 1 and default code "FR"
        // sends nothing, while a German phone in the same state sends "DE_FR_FR".
        if (!str_cur_type.Equals(phonelang) || !str_cur_type.Equals(Language.settings.defaultLangCode) || !phonelang.Equals(Language.settings.defaultLangCode)) {
            GameAnalytics.LogEventWithParameters("languageMayBeError", new Dictionary<string, string> { { "Phone_Xml_Cpl", phonelang + "_" + Language.settings.defaultLangCode + "_" + str_cur_type } });
		}
	}

	public static void FacebookInviteSend(){
		GameAnalytics.LogEvent("fb_btn_send");
	}
	public static void RankPanelOpen(){
		GameAnalytics.LogEvent("fb_btn_rank");
	}
	public static void RankOpen(){
		GameAnalytics.LogEvent("fb_rank_popup");
	}
	public static void fb_rank_send(){
		GameAnalytics.LogEvent("fb_rank_send");
	}
	public static void FacebookInviteSendCount(int count){
		
		string countType = string.Empty;


		// Counts are grouped into buckets by their upper bound, so 120 becomes "101-150" and 501
		// becomes "500+". Zero and negative counts fall into "1-50".
		if (count <= 50) {
			countType = "1-50";
		} else if (count <= 100) {
			countType = "51-100";
		} else if (count <= 150) {
			countType = "101-150";
		} else if (count <= 200) {
			countType = "151-200";
		} else if (count <= 300) {
			countType = "201-300";
		} else if (count <= 400) {
			countType = "301-400";
		} else if (count <= 500) {
			countType = "401-500";
		} else if (count > 500) {
			countType = "500+";
		}

        GameAnalytics.LogEventWithParameters("fb_invite_sent", new Dictionary<string, string> { { "count", countType} });

	}

	public static void FBSendGiftSucess(){
		GameAnalytics.LogEvent("FB_gift_send_sucessful");
	}
    public static void FBCollectGift(string type) {
        string result = string.Empty;
        // Only the exact text "2" means an invite gift; every other value, including "1" or an
        // empty string, is reported as "send". A null type throws.
        if (type.Equals("2")) {
            result = "invite";
        }else{
            result = "send";
        }
        GameAnalytics.LogEventWithParameters("FB_gift_collect", new Dictionary<string, string> { { "GiftType",result} });
	}
	public static void FBTotalGift(string count){
		GameAnalytics.LogEventWithParameters("FB_total_gift", new Dictionary<string, string> { { "person", count} });
	}

	public static void FBFirstLoginCoin(){
		GameAnalytics.LogEvent("FB_firstlogin_gift");
	}
	public static void QueryDataBaseError(){
		GameAnalytics.LogEvent("query_db_error");
	}

	public static void AdOrganicGroup(string channelKey){
        // This event and the channel event below both use the parameter key "organicuser"; only
        // the event name tells them apart.
        GameAnalytics.LogEventWithParameters("ad_organicuser_type",new Dictionary<string, string> { { "organicuser", channelKey }});
	}
	public static void AdNonOrganicGroup(){
		GameAnalytics.LogEvent("ad_classtype");
	}
	public static void AdChannelGroup(string channelKey){
        GameAnalytics.LogEventWithParameters("ad_channel_type",new Dictionary<string, string> { { "organicuser", channelKey }});
	}
	public static void AssetBundleManagerFailed(){
		GameAnalytics.LogEvent("AssetBundleManagerFailed");
	}
	public static void GameLibFailed(){
		GameAnalytics.LogEvent("GameLibFailed");
	}
	public static void GameLibLoadFailed(){
		GameAnalytics.LogEvent("GameLibLoadFailed");
	}
	public static void MainButtonShare(){
		GameAnalytics.LogEvent("main_btn_share");
	}


	// daily 活动
    public static void playerClickPlay() {
        // Shares its name with PlayerClickPlay(int) except for the first letter's case; this one
        // reports the daily-challenge button.
        GameAnalytics.LogEvent("btn_dailychallenge");
    }

    public static void PlayerPlayDaily() {
        // The day-of-week name is sent, for example "Monday", so challenge plays can be grouped by
        // weekday.
        GameAnalytics.LogEventWithParameters("playchallenge", new Dictionary<string, string> { { "date", System.DateTime.Now.DayOfWeek.ToString() } });
	}

	public static void PlayerDailyHint(){
        GameAnalytics.LogEventWithParameters("challengehint", new Dictionary<string, string> { { "date", System.DateTime.Now.DayOfWeek.ToString() } });
    }

	public static void PlayerDailygetThreestar(){
        // This and the next two challenge events send the local short time of day under the key
        // "date", formatted by the device's culture.
        GameAnalytics.LogEventWithParameters("challengecomplete", new Dictionary<string, string> { { "date", System.DateTime.Now.ToShortTimeString() } });
	}

	public static void PlayerDailywin(int stars){
        GameAnalytics.LogEventWithParameters("challengewin", new Dictionary<string, string> { { "date", System.DateTime.Now.ToShortTimeString() }, { "star", stars.ToString() } });
	}

	public static void PlayerDailyGetStone(){
        GameAnalytics.LogEventWithParameters("challengestone", new Dictionary<string, string> { { "date", System.DateTime.Now.ToShortTimeString() } });
	}

    #region appsflyer

	public static void AppsFlyerValidateReceipt(bool isValid, string msg){
        // A valid receipt is logged without details. A failed one carries the error message from
        // the validation so failures can be grouped.
        if (isValid) {
            GameAnalytics.LogEvent("appsflyer_validate_receipt_success");
        }
        else {
            GameAnalytics.LogEventWithParameters("appsflyer_validate_receipt_fail", new Dictionary<string, string> { { "error", msg } });
        }
    }

    #endregion
    #region Campaign
    public static void Specialofferpopup(string campaign, string storeId, IapItem item) {
        // Campaign events send the full productId, prefix included, unlike the shop events above,
        // which strip it.
        GameAnalytics.LogEventWithParameters("specialoffer_popup", new Dictionary<string, string> { { "campaign", campaign }, { "storeId", storeId }, { "productId",item.productId} });
    }

	public static void ShopItemButtonClick(string campaign, string storeId, IapItem item){
        GameAnalytics.LogEventWithParameters("shop_btn_click", new Dictionary<string, string> { { "campaign", campaign }, { "storeId", storeId }, { "productId", item.productId } });
	}

	public static void PormationShopItemButtonClick(string campaign, string storeId, IapItem item){
        GameAnalytics.LogEventWithParameters("specialoffer_btn_click", new Dictionary<string, string> { { "campaign", campaign }, { "storeId", storeId }, { "productId", item.productId } });
	}

   	public static void ShopSuccess(string campaign, string storeId,string productId, string installDays, string unlockLevel){
        // Every value arrives already as text from the caller; nothing is read from the data
        // manager here.
        GameAnalytics.LogEventWithParameters("shop_success", new Dictionary<string, string> { 
		   								{ "campaign", campaign}, 
		   								{ "storeId", storeId} ,
		   								{ "productId", productId},
										{ "installdays", installDays},
										{ "unlockLevel", unlockLevel}
									});
	}

	public static void ShopGroup(string campaign, string storeId){	
		GameAnalytics.LogEventWithParameters("shop_group", new Dictionary<string, string> { { "campaign", campaign}, { "storeId", storeId}});
	}
    #endregion
	public static void PlayerJoinActivity(string id){
        GameAnalytics.LogEventWithParameters("playerJoinActivity", new Dictionary<string, string> { { "id", id } });
	}

	public static void PlayerFinishActivity(string typename, string gear){
        // The activity type becomes part of the event name, so each type is counted as its own
        // event, with gear as the only parameter.
        GameAnalytics.LogEventWithParameters("PlayerFinishActivity_" + typename, new Dictionary<string, string> { { "gear", gear } });
    }

	#region Rewarded video

    public static void GameRewardVideoButtonClick(){
        // Each rewarded-video placement has a click event and a played event with the same four
        // parameters. Only the event name differs, so click-to-completion rates can be compared
        // per placement.
        GameAnalytics.LogEventWithParameters("ad_gameplay",new Dictionary<string, string>{	{ "adslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            { "user group", CUtils.GetUserType() }, {"shoptype",CUtils.GetShopType()},
            { "adclass" ,AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });
    }

    public static void GameRewardVideoComplete(){
        GameAnalytics.LogEventWithParameters("ad_gameplay_played",new Dictionary<string, string>{	{ "adslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            { "user group", CUtils.GetUserType() }, {"shoptype",CUtils.GetShopType()},
            { "adclass" ,AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });
    }

    public static void BonusWordRewardVideoButtonClick(){
        GameAnalytics.LogEventWithParameters("ad_extraword_gameplay", new Dictionary<string, string>{	{ "adslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            { "user group", CUtils.GetUserType() }, {"shoptype",CUtils.GetShopType()},
            { "adclass" ,AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });
    }

    public static void BonusWordRewardVideoComplete(){
        GameAnalytics.LogEventWithParameters("ad_extraword_played",new Dictionary<string, string>{	{ "adslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            { "user group", CUtils.GetUserType() }, {"shoptype",CUtils.GetShopType()},
            { "adclass" ,AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });
    }

    public static void SubWorldRewardVideoButtonClick(){
        GameAnalytics.LogEventWithParameters("ad_subworld_gameplay",new Dictionary<string, string>{	{ "adslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            { "user group", CUtils.GetUserType() }, {"shoptype",CUtils.GetShopType()},
            { "adclass" ,AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });
    }

    public static void SubWorldRewardVideoComplete(){
        GameAnalytics.LogEventWithParameters("ad_subworld_played",new Dictionary<string, string>{	{ "adslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            { "user group", CUtils.GetUserType() }, {"shoptype",CUtils.GetShopType()},
            { "adclass" ,AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });
    }

    public static void LackCoinRewardVideoButtonClick(){
        GameAnalytics.LogEventWithParameters("ad_lackcoin_gameplay",new Dictionary<string, string>{	{ "adslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            { "user group", CUtils.GetUserType() }, {"shoptype",CUtils.GetShopType()},
            { "adclass" ,AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });
    }

    public static void LackCoinRewardVideoComplete(){
        GameAnalytics.LogEventWithParameters("ad_lackcoin_played",new Dictionary<string, string>{	{ "adslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            { "user group", CUtils.GetUserType() }, {"shoptype",CUtils.GetShopType()},
            { "adclass" ,AppFacade.Instance.GetDataManager().BusinessData.PlayerTag}
        });
    }

    public static void AllRewardedVideoDisplay(string type){
        // The caller's placement label is sent under "address", so one event name covers all
        // placements.
        GameAnalytics.LogEventWithParameters("video_displayed", new Dictionary<string, string> { { "address", type } });
    }

    public static void AllRewardedVideoComplete(string type){
        GameAnalytics.LogEventWithParameters("video_complete", new Dictionary<string, string> { { "address", type } });
    }
	#endregion

	public static void ShopItemPurchaserSuccess(IapItem item){
		string currencyBalance = string.Empty;
		// The coins just bought are subtracted from the current balance when productCoins is a
		// valid integer: a balance of 500 with "100" coins reports "400". Otherwise the balance is
		// reported as it stands.
		if (XUtils.IsValidInt32(item.productCoins)) {
			currencyBalance = (AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance - int.Parse (item.productCoins)).ToString ();
		} else {
			currencyBalance = AppFacade.Instance.GetDataManager ().CurrencyData.CurrentBalance.ToString ();
		}
		
        // DayNumber is the gap in days since install, as computed by
        // PlayerData.GetDaysGapInstallApp.
        GameAnalytics.LogEventWithParameters("buyiap",new Dictionary<string, string>{	{ "iapType",item.productId.Replace(PRODUCT_ID_PREFIX,string.Empty)},
            {"absLevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() },
            {"DayNumber", AppFacade.Instance.GetDataManager().PlayerData.GetDaysGapInstallApp().ToString()},
            {"remaincoins", currencyBalance},
            { "adclass" ,AppFacade.Instance.GetDataManager().BusinessData.PlayerTag},
            { "pay_group", "Group" + CUtils.GetPlayerADGroup() }
        });
	}

	public static void FirstPaySuccess(IapItem item){
        GameAnalytics.LogEventWithParameters("FirstPayItem",new Dictionary<string, string>{	
            {"abslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString()},
            {"iapType", item.productId.Replace(PRODUCT_ID_PREFIX,string.Empty)},
            {"remaincoins",  (AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance-int.Parse(item.productCoins)).ToString()},
            {"DayNumber", AppFacade.Instance.GetDataManager().PlayerData.GetDaysGapInstallApp().ToString()}
        });
		// Both follow-up reports get the stripped product id. Each catches its own errors, so one
		// failing does not stop the other.
		PlayerFreeTransShoped(item.productId.Replace(PRODUCT_ID_PREFIX,string.Empty));
		PlayerChangePay (item.productId.Replace(PRODUCT_ID_PREFIX,string.Empty));
	}

	public static void Combo(int time){
		// Streaks of fewer than two are ignored, so a combo of 1 is never reported and a combo of
		// 3 is sent as "3".
		if(time < 2) {
			return;
		}
        string abs = string.Empty + AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        GameAnalytics.LogEventWithParameters("combo",new Dictionary<string, string>{	
            {"abslevel",abs},
            {"combo",string.Empty+time}
        });
    }


	public static void TaggingPlayerPerTagChange(){
		// The event name includes a trailing space, which is part of the name the analytics side
		// receives.
		GameAnalytics.LogEventWithParameters("user_type_change ",new Dictionary<string, string>{
			{"iapType",AppFacade.Instance.GetDataManager().BusinessData.theLastPayProductID},
            {"configname",AppFacade.Instance.GetDataManager().BusinessData.PlayerTag},
            {"abslevel" , AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString()},
            {"installday" , string.Empty + CUtils.GetDays()}
        });
	}


	public static void GamePlayBtnHintConfirm(HintPayType payType){
		string levelnum = string.Empty;
		string huntType = string.Empty;
        // Despite its name, levelnum holds the level type, and absLevel here uses CurrentAbsLevel
        // rather than the unlock level that most events send.
        levelnum = AppFacade.Instance.GetDataManager ().LevelData.IsDynamicLevel ? "hard" : "normal";
		if (payType == HintPayType.SALE) {
			huntType = "sale";
		} else if (payType == HintPayType.NEED_COIN) {
			huntType = "normal";
		} else {
			huntType = "free";
		}
        GameAnalytics.LogEventWithParameters("gameplay_btn_hint_confirm",new Dictionary<string, string>{
            {"absLevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel.ToString()},
            {"leveltype",levelnum},
            {"multiple",AppFacade.Instance.GetDataManager().BusinessData.HintDouble.ToString()},
			{"cost_type",huntType}
		});

	}

	public static void GamePlayBtnHintSpecific(){
		string levelnum = string.Empty;
		// Sends the same level-type and multiplier fields as the hint-confirm event, but no cost
		// type.
		levelnum = AppFacade.Instance.GetDataManager ().LevelData.IsDynamicLevel ? "hard" : "normal";
                

        GameAnalytics.LogEventWithParameters("gameplay_btn_hint_specific",new Dictionary<string, string>{
            {"absLevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel.ToString()},
            {"leveltype",levelnum},
            {"multiple",AppFacade.Instance.GetDataManager().BusinessData.HintDouble.ToString()}
        });
	}

	/// <summary>
	/// multiLetter carries the number of letters the caller asked to reveal at once; the cost type
	/// follows the same three-way mapping as the other hint events.
	/// </summary>
	public static void GamePlayBtnHintMulti(int count, HintPayType payType){
		string levelnum = string.Empty;
		levelnum = AppFacade.Instance.GetDataManager ().LevelData.IsDynamicLevel ? "hard" : "normal";
        string huntType = string.Empty;
        if (payType == HintPayType.SALE) {
            huntType = "sale";
        } else if (payType == HintPayType.NEED_COIN) {
            huntType = "normal";
        } else {
            huntType = "free";
        }


        GameAnalytics.LogEventWithParameters("gameplay_btn_hint_multi",new Dictionary<string, string>{
            {"absLevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel.ToString()},
			{"leveltype",levelnum},
			{"multiLetter", count.ToString()},
            {"multiple",AppFacade.Instance.GetDataManager().BusinessData.HintDouble.ToString()},
            {"cost_type",huntType}
		});
	}

	public static void TaggingPlayerPerLogin(){
		// Sent on login with both the current and the first player tag, so later tag changes can
		// be traced back.
		GameAnalytics.LogEventWithParameters("user_type",new Dictionary<string, string>{
            {"configname",AppFacade.Instance.GetDataManager().BusinessData.PlayerTag},
            {"abslevel" , AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString()},
            {"firstType" , AppFacade.Instance.GetDataManager().BusinessData.FirstTag}
        });

	}

	// ----------------------------- IronSourced -----------------------------

	public static void GameRewardVideoComplete(int absLevel, string userGroup, string shopType, string adClass){
		// Same event name and keys as the parameterless GameRewardVideoComplete, but with values
		// supplied by the caller instead of read from the data manager.
		GameAnalytics.LogEventWithParameters("ad_gameplay_played",new Dictionary<string, string>{ 
			{"adslevel", absLevel.ToString()},
			{"user group", userGroup }, {"shoptype",shopType},
			{"adclass", adClass}
		});
	}

	public static void DailySignClaim(Dictionary<string, string> giftCounts){
		// The caller's dictionary is sent unchanged under the same event name as
		// DailyGiftGetSuccess, so the two share one event with different keys.
		GameAnalytics.LogEventWithParameters("main_dailygift_click",giftCounts);
	}
	
	public static void DailySignShow(){
		// The event name includes a trailing space, which must be kept for reports to match
		// existing data.
		GameAnalytics.LogEvent("dailypopup ");
	}

	public static void DailyWheelGift(string type, string param, int value){
		// The caller's param text becomes a parameter key holding the value, so param "coin" with
		// value 50 adds "coin":"50". A param of "adclass" or "type" would collide with the fixed
		// keys and throw.
		GameAnalytics.LogEventWithParameters("daily_wheel_gift ",new Dictionary<string, string>{
			{"adclass", AppFacade.Instance.GetDataManager().BusinessData.PlayerTag},
			{"type",type},
			{param,""+value}
		});
	}

    public static void Firstopen(){
        // Each onboarding step below passes its own event name as the key to
        // CUtils.CanReportCurrentPoint, and the event is sent only when that check returns true.
        if (CUtils.CanReportCurrentPoint("Firstopen", true)) {
            GameAnalytics.LogEvent("Firstopen");
        }
    }

    public static void Home_loaded_start(){
        if (CUtils.CanReportCurrentPoint("Home_loaded_start", true)) {
            GameAnalytics.LogEvent("Home_loaded_start");
        }
    }

    public static void Home_loaded_end(){
        if (CUtils.CanReportCurrentPoint("Home_loaded_end", true)) {
            GameAnalytics.LogEvent("Home_loaded_end");
        }
    }

    public static void Loadlevel1(){
        if (CUtils.CanReportCurrentPoint("Loadlevel1", true)) {
            GameAnalytics.LogEvent("Loadlevel1");
        }
    }

    public static void Level1_spell1(){
        if (CUtils.CanReportCurrentPoint("Level1_spell1", true)) {
            GameAnalytics.LogEvent("Level1_spell1");
        }
    }

    public static void Level1_spell2(){
        if (CUtils.CanReportCurrentPoint("Level1_spell2", true)) {
            GameAnalytics.LogEvent("Level1_spell2");
        }
    }

    public static void Level1pass_popup(){
        if (CUtils.CanReportCurrentPoint("Level1pass_popup", true)) {
            GameAnalytics.LogEvent("Level1pass_popup");
        }
    }

    public static void Hint1_teach(){
        if (CUtils.CanReportCurrentPoint("Hint1_teach", true)) {
            GameAnalytics.LogEvent("Hint1_teach");
        }
    }

    public static void Hint2_teach_use(){
        if (CUtils.CanReportCurrentPoint("Hint2_teach_use", true)) {
            GameAnalytics.LogEvent("Hint2_teach_use");
        }
    }

    public static void Hint2_teach_confirm(){
        if (CUtils.CanReportCurrentPoint("Hint2_teach_confirm", true)) {
            GameAnalytics.LogEvent("Hint2_teach_confirm");
        }
    }

    public static void Ratepopup_close(){
        if (CUtils.CanReportCurrentPoint("Ratepopup_close", true)) {
            // Same null-tolerant user_type lookup as RateDialogOut, but sent only when
            // CUtils.CanReportCurrentPoint allows this key.
            DataManager dataManager = AppFacade.Instance.GetDataManager();

            string userGTpye = string.Empty;
            if (dataManager != null && dataManager.BusinessData != null) {
                userGTpye = dataManager.BusinessData.PlayerTag;
            }

            GameAnalytics.LogEventWithParameters("Ratepopup_close", new Dictionary<string, string> { { "user_type", userGTpye } });
        }
    }

    public static void Removeads_explain(){
        if (CUtils.CanReportCurrentPoint("Removeads_explain", true)) {
            GameAnalytics.LogEvent("Removeads_explain");
        }
    }

    public static void Extraword_expain(){
        if (CUtils.CanReportCurrentPoint("Extraword_expain", true)) {
            GameAnalytics.LogEvent("Extraword_expain");
        }
    }

    public static void Load_level13(){
        if (CUtils.CanReportCurrentPoint("Load_level13", true)) {
            GameAnalytics.LogEvent("Load_level13");
        }
    }

    public static void PlayerWordGroup(bool Organic, string group){
        // Organic and non-organic players are split into two event names, with the word group as
        // the only parameter.
        string eventName = Organic ? "PlayerWordGroup_Organic" : "PlayerWordGroup_NoOrganic";
        GameAnalytics.LogEventWithParameters(eventName, new Dictionary<string, string> { { "group", group } });
    }

	public static void PlayerLoadMainURLFailed(){
		GameAnalytics.fabridLogEvent("PlayerLoadMainURLFailed");
	}

	public static void PlayerWordLogin(){
        // Combines the default language code and the player's word group, so code "EN" with group
        // 2 gives "EN_2", and sends the loaded word version alongside.
        GameAnalytics.LogEventWithParameters("words_type_new", new Dictionary<string, string> { { "word_types", string.Format("{0}_{1}", Language.settings.defaultLangCode, AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup) }, { "word_versions", AppFacade.Instance.GetDataManager().WordData.WordInfo.wordVersion + string.Empty } });
	}

	public static void PlayerAllotWordLogin(){
        // Same values as PlayerWordLogin, but a different event name and the singular key
        // "word_type".
        GameAnalytics.LogEventWithParameters("words_group_new", new Dictionary<string, string> { { "word_type", string.Format("{0}_{1}", Language.settings.defaultLangCode, AppFacade.Instance.GetDataManager().PlayerData.PlayerWordGroup) }, { "word_versions", AppFacade.Instance.GetDataManager().WordData.WordInfo.wordVersion + string.Empty } });
	}

	public static void UseFbSyncData(){
		GameAnalytics.LogEvent("Fb_use_progress");
	}

	public static void PlayerGoToSceneWith1Progress(int progress){
        // string.Format turns the progress into its plain decimal text.
        GameAnalytics.LogEventWithParameters("PlayerGoToSceneWith1Progress", new Dictionary<string, string> { { "Progress", string.Format("{0}", progress)} });
	}

	public static void PiggybankObtain(){
        // Round is the piggy bank's level, and Times is how many times it has been bought.
        GameAnalytics.LogEventWithParameters("piggybank_obtain", new Dictionary<string, string>
        {
            {"abslevel",AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString()},
            {"Round",AppFacade.Instance.GetDataManager().PiggyBankData.Level.ToString()},
            {"tag",AppFacade.Instance.GetDataManager().BusinessData.PlayerTag},
            {"Times",AppFacade.Instance.GetDataManager().PiggyBankData.PurchaseCount.ToString()}
        });
	}

	public static bool ReportUACChannel(string campaignid){
		// Returns false for a null or empty id. It returns true, after logging, only when the id
		// is in Const.UAC_CampaignID, so callers can use the result to tell whether the campaign
		// is known.
		if (string.IsNullOrEmpty(campaignid)) {
			return false;
		}
		string mOs=string.Empty;
		mOs = "Android";
		if (Const.UAC_CampaignID.Contains(campaignid)) {
			GameAnalytics.LogEventWithParameters("uac_users", new Dictionary<string, string> { {"platform",mOs}, { "appVersion", Application.version}, { "compaignId", campaignid } });
			return true;
		}
		return false;
	}


	public static void MailCodeClaimClick(){
		GameAnalytics.LogEvent("MailSubmit");
	}

	public static void MailCodeClaimed(int coins, string type){
        // Both values are turned into text by concatenating them with an empty string, so a null
        // type is sent as an empty value.
        GameAnalytics.LogEventWithParameters("ReceiveGiftCard", new Dictionary<string, string> { { "coins", string.Empty + coins }, { "giftcardtype", string.Empty + type } });
	}

	public static void MailCodePanelShow(){
        GameAnalytics.LogEventWithParameters("Mail_Popup", new Dictionary<string, string> { { "abslevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel.ToString() } });
	}

	public static void SubscriptionActivityOnClick(string abslevel, string tag, string storeid, string productId){
		// The four subscription events share keys. Only Subscription_Success adds the position the
		// purchase came from.
		GameAnalytics.LogEventWithParameters ("Subscription_Activity_Click", new Dictionary<string, string> { 
			{ "abslevel",abslevel},
			{ "tag",tag},
			{ "storeid",storeid},
			{ "productId",productId}
		});
	}

	public static void SubscriptionStoreOnClick(string abslevel, string tag, string storeid, string productId){
		GameAnalytics.LogEventWithParameters ("Subscription_Shop_Click", new Dictionary<string, string> { 
			{ "abslevel",abslevel},
			{ "tag",tag},
			{ "storeid",storeid},
			{ "productId",productId}
		});
	}

	public static void SubscriptionPopup(string abslevel, string tag, string storeid, string productId){
		GameAnalytics.LogEventWithParameters ("Subscription_Popup", new Dictionary<string, string> { 
			{ "abslevel",abslevel},
			{ "tag",tag},
			{ "storeid",storeid},
			{ "productId",productId}
		} );
	}

	public static void SubscriptionSuccess(string position, string abslevel, string tag, string storeid, string productId){
		GameAnalytics.LogEventWithParameters ("Subscription_Success", new Dictionary<string, string> { 
			{ "position",position},
			{ "abslevel",abslevel},
			{ "tag",tag},
			{ "storeid",storeid},
			{ "productId",productId}
		} );
	}

	public static void PiggyBankClaimOnClick(string tag, string times){
		// Both values come from the caller as text; this is the free claim from the piggy bank,
		// not a purchase.
		GameAnalytics.LogEventWithParameters ("pippybank_free", new Dictionary<string, string> { 
			{ "tag",tag},
			{ "times",times}
		} );
	}

	public static void PlayerClickWindow(int type){
		string btn = string.Empty;
		// 0 means the events button; every other value is reported as the quests button.
		if (type == 0) {
			btn = "Events_buttun";
		} else {
			btn = "Quests_buttun";
		}
        GameAnalytics.LogEventWithParameters("Map_Activity_buttun", new Dictionary<string, string> { { "type", btn } });
	}

	public static void PlayerClickPlay(int type){
		string playtype = string.Empty;
		// Only 0, 1 and 2 are mapped; any other value is sent as an empty type.
		if (type == 0) {
			playtype = "Combo_Played";
		} else if (type == 1) {
			playtype = "Coin_Played";
		} else if (type == 2) {
			playtype = "Levels_Played";
		}
        GameAnalytics.LogEventWithParameters("Activity_gameplay_played", new Dictionary<string, string> { { "type", playtype } });
	}

	public static void PlayerClickDesDialogGo(int type){
		string gotype = string.Empty;
		// Uses the same 0 to 2 numbering as PlayerClickPlay; unmapped values are sent empty.
		if (type == 0) {
			gotype = "Combo_Map_GO";
		} else if (type == 1) {
			gotype = "Coin_Map_GO";
		} else if (type == 2) {
			gotype = "Levels_Map_GO";
		}
        GameAnalytics.LogEventWithParameters("Activity_Map_GO", new Dictionary<string, string> { { "type", gotype } });
	}

	public static void PlayerClaimDailyQuest(QuestItem item){
		string type = "easy";
		// Only the Special difficulty counts as "hard"; every other degree is "easy". The result
		// is joined directly to the item id, so a hard quest is sent as "hard" followed by its id.
		if (item.DifficultDegree == EventQuestItem.DifficultyDegree.Special) {
			type = "hard";
		}
		string argment = string.Format ("{0}{1}", type, item.itemID);
        GameAnalytics.LogEventWithParameters("PlayerFinishDailyQuests1", new Dictionary<string, string> { { "argment", argment } });
	}

	public static void PlayerClaimQuest(QuestItem item){
        // Sends just the quest's item id; difficulty is reported only for daily quests.
        GameAnalytics.LogEventWithParameters("PlayerFinishQuests", new Dictionary<string, string> { { "itemID", item.itemID } });
	}

	/// <summary>
	/// Paired with the failure event below, so the share of shop initializations that fail can be
	/// worked out.
	/// </summary>
	public static void IapBeginInit(){
		GameAnalytics.LogEvent ("initialize_shop_start");
	}
	public static void IapFailInit(){
		GameAnalytics.LogEvent ("initialize_shop_failed");
	}
}
