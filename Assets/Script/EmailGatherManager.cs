using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Email gift: the player leaves an email address for a coin gift, then can claim gift codes.
/// </summary>
public class EmailGatherManager : MonoBehaviour
{
    private readonly EmailCodeConfig config = new EmailCodeConfig();

    public bool IsEnable()
    {
        return config.Enable;
    }

    public int GetRewardCoins()
    {
        return config.RewardCoins;
    }

    public string GetEmail()
    {
        return CPlayerPrefs.GetString("UserEmail", string.Empty);
    }

    /// <summary>
    /// Asks for the email address first; once it is given, for a gift code.
    /// </summary>
    public void ShowPanel()
    {
        DialogController.instance.ShowDialog(string.IsNullOrEmpty(GetEmail()) ? DialogType.EmailGiftDialog : DialogType.EmailCodeDialog);
    }

    /// <summary>
    /// Keeps the address and sends it to the email list.
    /// </summary>
    public void SetUserEmail(string email)
    {
        CPlayerPrefs.SetString("UserEmail", email);
        JObject row = new JObject();
        row["deviceId"] = IronSourceAgent.GetIDFA();
        row["email"] = email;
        row["appid"] = Application.identifier;
        row["version"] = Application.version;
        row["platform"] = "Android";
        WWWForm form = new WWWForm();
        form.AddField("row", row.ToString());
        AppFacade.Instance.GetDownloadManager().PostForm(Const.GATHER_EMAIL_URL, form,
            (string text, Dictionary<string, string> responseHeaders) => TalvoZa.Log.Info("email sent: " + text),
            (string error) => TalvoZa.Log.Info("email not sent: " + error));
    }

    /// <summary>
    /// Checks a gift code with the server. A reply with data grants its number of coins (success);
    /// otherwise error gets the server's message.
    /// </summary>
    public void GetCodeGift(string code, System.Action<CodeType, int> success, System.Action<string> error)
    {
        JObject row = new JObject();
        row["deviceId"] = IronSourceAgent.GetIDFA();
        row["email"] = GetEmail();
        row["code"] = code;
        WWWForm form = new WWWForm();
        form.AddField("row", row.ToString());
        AppFacade.Instance.GetDownloadManager().PostForm(Const.CODE_CLAIM_GIFT_URL, form,
            (string text, Dictionary<string, string> responseHeaders) =>
            {
                CodeClaimGiftResponse response = JsonConvert.DeserializeObject<CodeClaimGiftResponse>(text);
                if (response != null && response.data != null)
                {
                    success(CodeType.Success, response.data.number);
                }
                else
                {
                    error(response != null && !string.IsNullOrEmpty(response.message) ? response.message : "Invalid code!");
                }
            },
            (string message) => error("Network error, please try again!"));
    }
}
