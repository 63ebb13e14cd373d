/*
 * Reports a purchase to a stats endpoint. PostUserBuy starts a coroutine that builds a JSON body
 * describing the buyer and level, signs the request with an MD5 of app identifier, version, key
 * and the current Unix time, sends it as a POST and logs either the error or the response.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System;
using System.Text;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
public class YAPIReport :MonoBehaviour
{
    private const string url = "https://stats.example";
    private static YAPIReport instance;
    /// <summary>
    /// Lazily looks up the first YAPIReport in the scene; it stays null if none exists, so callers
    /// of Instance need one present.
    /// </summary>
    public static YAPIReport Instance { get {

            if(instance == null)
            {
                instance = FindObjectOfType<YAPIReport>();
            }
            return instance;
        }
        }
    public void PostUserBuy(string productID)
    {
        StartCoroutine(PostPurchaseData_User(productID));
    }
    /// <summary>
    /// 用户购买
    /// </summary>
    /// <param name="productID">产品id</param>
    /// <returns></returns>
    public static IEnumerator PostPurchaseData_User(string productID)
    {
        //time for sign md5
        int unitTime = DataTimeToUnix();
        string sign = MakeSign(unitTime.ToString());
        //product
        JObject json = new JObject();
        json.Add("action", "UserBuy");
        json.Add("userid", IronSourceAgent.GetIDFA());
        json.Add("time", unitTime.ToString());
        json.Add("buyItem", productID);
        json.Add("buyLevel", AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel);
        // Date drops the time of day, so the HH part of this string is always 00.
        json.Add("installTime", AppFacade.Instance.GetDataManager().PlayerData.InstallAppTime.Date.ToString("yyyy-MM-dd-HH"));
        json.Add("region", Language.settings.defaultLangCode);
        json.Add("version", Application.version);
        json.Add("appid", Application.identifier);
        json.Add("leftCoin", AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance);
        json.Add("userType", AppFacade.Instance.GetDataManager().BusinessData.PlayerTag);
        json.Add("userFirstType", AppFacade.Instance.GetDataManager().BusinessData.FirstTag);

        JsonSerializerSettings Settings = new JsonSerializerSettings();
        Settings.DefaultValueHandling = DefaultValueHandling.Ignore;
        string postContent = JsonConvert.SerializeObject(json, Formatting.None, Settings);
        TalvoZa.Log.Info(postContent);
        UnityWebRequest www = new UnityWebRequest(url, "POST");
        www.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
        // The time header carries the same value that was hashed into the sign header.
        www.SetRequestHeader("time", unitTime.ToString());
        www.SetRequestHeader("ver",Application.version);
        www.SetRequestHeader("sign", sign);
        www.SetRequestHeader("appid", Application.identifier);
        www.SetRequestHeader("User-Agent", "Android");

        byte[] postBytes = Encoding.Default.GetBytes(postContent);
        www.uploadHandler = new UploadHandlerRaw(postBytes);
        www.downloadHandler = new DownloadHandlerBuffer();

        // The coroutine pauses here until the request finishes; failures are only logged and
        // nothing is returned to the caller.
        yield return www.Send();
        if (www.isError)
        {
            TalvoZa.Log.Info(www.error);
        }
        else
        {
            string responseStringContent = www.downloadHandler.text;
            TalvoZa.Log.Info(responseStringContent);
            TalvoZa.Log.Info("Yapi==>" + www.responseCode);
        }
    }
    /// <summary>
    /// Hex-encodes the 16-byte MD5 of identifier, version, key and time in that order. Each byte
    /// becomes two lowercase hex digits, e.g. 10 becomes "a" and is padded to "0a", so the result
    /// is always 32 characters and the final PadLeft leaves it unchanged.
    /// </summary>
    public static string MakeSign(string time)
    {
        string sign = "";
        string name = Application.identifier;
        string ver = Application.version;
        string serverKey = "YOUR_SERVER_KEY";
        string md5 = name + ver + serverKey + time;

        MD5CryptoServiceProvider md5Hash = new MD5CryptoServiceProvider();
        byte[] secretBytes = Encoding.UTF8.GetBytes(md5);
        byte[] hash = md5Hash.ComputeHash(secretBytes, 0, secretBytes.Length);
        md5Hash.Clear();
        for (int index = 0; index < hash.Length; ++index)
            sign = sign + Convert.ToString(hash[index], 16).PadLeft(2, '0');
        sign = sign.PadLeft(32, '0');
        return sign;
    }
    /// <summary>
    /// Whole seconds since the Unix epoch in UTC, truncated toward zero; one day after the epoch
    /// gives 86400.
    /// </summary>
    public static int DataTimeToUnix()
    {
        return (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
    }
}
