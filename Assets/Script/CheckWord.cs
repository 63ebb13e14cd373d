/*
 * Loads word libraries once the asset bundle manager is ready, then checks every answer of every
 * level in them by posting each one to a remote endpoint. WaitForWord polls every 0.1 s, loads the
 * libraries, then starts DoCheck on the first one. DoCheck walks worlds, subworlds and levels,
 * decodes each level's answer list and, for every non-empty answer, bumps the on-screen counter
 * and calls PostWord. When it finishes it starts DoCheck2 on the second library, which does the
 * same walk and then shows a closing label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using jaltavex.AssetBundlePacker;

public class CheckWord : MonoBehaviour
{
    private WordLib wordLib_0_0;
    private WordLib wordLib_1;
    private WordLib Dailywordlib;
    public Text text;
    /// <summary>
    /// Running count of posted answers; it is never reset between the two libraries, so the final
    /// number covers both.
    /// </summary>
    private int num;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitForWord());
    }

    IEnumerator WaitForWord()
    {
        Debug.Log("正在等待Bundle初始化");
        // The loop ends with break right after the check starts, so the libraries are loaded and
        // the check begins only once.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (AssetBundleManager.Instance.IsReady)
            {
                Debug.Log("Bundle初始化成功");
                this.wordLib_0_0 = wordLib_0_0 = ResourcesManager.Load<WordLib>("Assets/Resources/data/wordlib0.asset");
                wordLib_1 = ResourcesManager.Load<WordLib>("Assets/Resources/data/wordlib1.asset");
                Dailywordlib = ResourcesManager.Load<WordLib>("Assets/Resources/data/Daily.asset");
                StartCoroutine(DoCheck(wordLib_0_0));
                break;
            }
        }
    }

    IEnumerator DoCheck(WordLib wordlib)
    {
        for (int i = 0; i < wordlib.worldlist.Count ; i++)
        {
            World world1 = wordlib.worldlist[i];
            for (int j = 0; j < Const.NUM_SUBWORLD; j++)
            {
                SubWorld subworldlist = world1.subworldlist[j];
                // The waits (0.2 s per subworld, 0.02 s per level) spread the posts over many
                // frames instead of firing them all at once.
                yield return new WaitForSeconds(0.2f);
                for (int k = 0; k < Const.NUM_LEVEL; k++)
                {
                    // Levels past the end of gamelevellist are skipped, so a subworld with fewer
                    // levels than Const.NUM_LEVEL does not throw.
                    if (wordlib.worldlist.Count > i && wordlib.worldlist[i].subworldlist.Count > j && wordlib.worldlist[i].subworldlist[j].gamelevellist.Count > k)
                    {
                        yield return new WaitForSeconds(0.02f);
                        GameLevel gamelevellist = wordlib.worldlist[i].subworldlist[j].gamelevellist[k];

                        // The decoded answers are split on '|', so "CAT|ACT|" gives three entries,
                        // and the empty last one is skipped below, giving two posts.
                        string[] matchwords = DESEncrypt.DesDecrypt(gamelevellist.answers).Split('|');
                        for (int q = 0; q < matchwords.Length; q++)
                        {
                            if (matchwords[q] != null && matchwords[q] != string.Empty)
                            {
                                num++;
                                text.text = num.ToString();
                                PostWord(matchwords[q], IronSourceAgent.WordCheck(matchwords[q]), DESEncrypt.DesDecrypt(gamelevellist.word));
                            }
                        }

                    }
                }
            }
        }
        // Chained here so the second library starts only after the first is done.
        StartCoroutine(DoCheck2(wordLib_1));
    }

    IEnumerator DoCheck2(WordLib wordlib)
    {
        for (int i = 0; i < wordlib.worldlist.Count; i++)
        {
            World world1 = wordlib.worldlist[i];
            for (int j = 0; j < Const.NUM_SUBWORLD; j++)
            {
                SubWorld subworldlist = world1.subworldlist[j];
                yield return new WaitForSeconds(0.2f);
                for (int k = 0; k < Const.NUM_LEVEL; k++)
                {
                    if (wordlib.worldlist.Count > i && wordlib.worldlist[i].subworldlist.Count > j && wordlib.worldlist[i].subworldlist[j].gamelevellist.Count > k)
                    {
                        yield return new WaitForSeconds(0.02f);
                        GameLevel gamelevellist = wordlib.worldlist[i].subworldlist[j].gamelevellist[k];

                        string[] matchwords = DESEncrypt.DesDecrypt(gamelevellist.answers).Split('|');
                        for (int q = 0; q < matchwords.Length; q++)
                        {
                            if (matchwords[q] != null && matchwords[q] != string.Empty)
                            {
                                num++;
                                text.text = num.ToString();
                                PostWord(matchwords[q], IronSourceAgent.WordCheck(matchwords[q]), DESEncrypt.DesDecrypt(gamelevellist.word));
                            }
                        }

                    }
                }
            }
        }
        text.text = "结束";
    }

    /// <summary>
    /// Sends one form post with the word, the check result as "True" or "False", and the decoded
    /// level word; the request starts when the WWW object is created, and the callers do not wait
    /// for its reply.
    /// </summary>
    void PostWord(string word, bool error,string belongs)
    {
        WWWForm form = new WWWForm();
        form.AddField("word", word);
        form.AddField("error", error.ToString());
        form.AddField("belongs", belongs);
        WWW www = new WWW("http://203.0.113.10/word/thinkphp_5.0.11/public/index.php/test/Wordchecks/wordcheck", form);

    }

}
