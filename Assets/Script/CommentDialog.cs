using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class CommentDialog : Dialog
{
    public InputField input;

    private int startCount;
    private bool GiveCoin;

    private string comment = "app is bad, too much ad";

    public override void Show()
    {
        startCount = dialogParams.getExtraInt("rateStarCount",0);
        if (AppFacade.Instance.GetDataManager().SourceData != null)
            GiveCoin = AppFacade.Instance.GetDataManager().SourceData.IsRateGiveCoins.Equals("true");
        base.Show();
    }

    public void OnClickComment()
    {
        string platform = string.Empty;
        string version = IronSourceAgent.GetVersionId();
        string model = SystemInfo.deviceType.ToString();
        string os = SystemInfo.operatingSystem;
        comment = input.text;
#if UNITY_ANDROID
        platform = "android";
#else
        platform = "ios";
#endif
      

        TalvoZa.Log.Info(">>>> " + model + "-- " + os + "-- " + startCount + "-- "  + version
            + "platform " + platform + "-- " + comment);
        JObject jsonObject = new JObject(
                new JProperty("appVersion", version),
                new JProperty("model", model),
                new JProperty("osVersion", os),
                new JProperty("platform", platform),
                new JProperty("rate", startCount.ToString()),
                new JProperty("comment", comment)
                );
        WWWForm form = new WWWForm();
        form.AddField("row", jsonObject.ToString());

        AppFacade.Instance.GetDownloadManager().PostForm(UrlDataManager.Instance.getURL(UrlType.InsertComments)
            , form
            , (string text, Dictionary<string, string> responseHeaders) =>
            {
                TalvoZa.Log.Info(text + " ==>>>>=== " + responseHeaders);
            }
            , (string error) =>
            {
                TalvoZa.Log.Info("==>>>>===" + error);
            }
            );
        TalvoZa.Log.Info("give coin >>>> " + GiveCoin);
        if (GiveCoin && !CPlayerPrefs.GetBool("rateGiveCoin") && startCount >= 4)
        {
            DialogController.instance.ShowDialog(DialogType.RateGiftDialog, DialogShow.REPLACE_CURRENT, new DialogData(25));
            CPlayerPrefs.SetBool("rateGiveCoin",true);
        }
        else
        {
            Close();
        }
    }
}
