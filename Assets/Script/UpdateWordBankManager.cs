using System.Collections;
using System.Collections.Generic;
using System.IO;
using jaltavex.AssetBundlePacker;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps the word bank current: the word-bank host publishes its version and files; when it is
/// newer than the library in use, the files are saved with the downloaded bundles and the
/// libraries are loaded again from there.
/// </summary>
public class UpdateWordBankManager : MonoBehaviour
{
    private class WordBankVersion
    {
        public int version;
        public List<string> files = new List<string>();
    }

    /// <summary>
    /// Asks the host for the word-bank version; without an answer the libraries stay as they are.
    /// </summary>
    public void CheckWordBankNeedUpdate()
    {
        AppFacade.Instance.GetDownloadManager().GetString(GetBankUrl("version.json"), OnVersionLoaded,
            (string error) => TalvoZa.Log.Info("word bank version not loaded: " + error));
    }

    private void OnVersionLoaded(string text, Dictionary<string, string> responseHeaders)
    {
        WordBankVersion bank = JsonConvert.DeserializeObject<WordBankVersion>(text);
        if (bank.version <= AppFacade.Instance.GetDataManager().WordData.WordInfo.wordVersion)
        {
            return;
        }
        StartCoroutine(DownloadWordBank(bank));
    }

    private IEnumerator DownloadWordBank(WordBankVersion bank)
    {
        TalvoZa.Log.Info("word bank update to version " + bank.version);
        string folder = Path.Combine(Common.PATH, Const.ServerWordFolderName);
        Directory.CreateDirectory(folder);
        foreach (string file in bank.files)
        {
            WWW www = new WWW(GetBankUrl(file));
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                TalvoZa.Log.Info("word bank file not loaded: " + file + " " + www.error);
                yield break;
            }
            File.WriteAllBytes(Path.Combine(folder, file), www.bytes);
        }
        WordStockUtils.LoadWordLib();
    }

    private static string GetBankUrl(string file)
    {
        return string.Format("{0}/{1}/{2}", Const.WordBankURL, Const.ServerWordFolderName, file);
    }
}
