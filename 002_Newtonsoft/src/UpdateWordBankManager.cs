using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the word bank current: the word-bank host publishes the version of its libraries, and
/// a newer one than the player's is loaded again from the bundles.
/// </summary>
public class UpdateWordBankManager : MonoBehaviour
{
    /// <summary>
    /// Asks the host for the word-bank version; without an answer the libraries stay as they are.
    /// </summary>
    public void CheckWordBankNeedUpdate()
    {
        string url = string.Format("{0}/{1}/version.txt", Const.WordBankURL, Const.ServerWordFolderName);
        AppFacade.Instance.GetDownloadManager().GetString(url, OnVersionLoaded,
            (string error) => TalvoZa.Log.Info("word bank version not loaded: " + error));
    }

    private void OnVersionLoaded(string text, Dictionary<string, string> responseHeaders)
    {
        int version;
        if (!int.TryParse(text.Trim(), out version) || version <= CPlayerPrefs.GetInt("WordBankVersion", 0))
        {
            return;
        }
        TalvoZa.Log.Info("word bank update to version " + version);
        WordStockUtils.LoadWordLib();
        CPlayerPrefs.SetInt("WordBankVersion", version);
    }
}
