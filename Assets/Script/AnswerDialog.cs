/*
 * Reveals one answer for the player's unlocked level. Start computes it, closes at once when none
 * is found, and otherwise shows it in answerText; Claim only closes. CalculateAnAnswer checks
 * world, subworld and level against the word data, decrypts the level's answers and splits them on
 * '|', then picks one using LevelProgress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class AnswerDialog : Dialog
{
    public Text answerText;


    private string answer;

    protected override void Start()
    {
        base.Start();

        this.answer = CalculateAnAnswer();
        if (string.IsNullOrEmpty(answer))
        {
            this.Close();
            return;
        }

        this.answerText.text = this.answer;
    }

    public void Claim()
    {
        base.Close();
    }

    private string CalculateAnAnswer()
    {
        int world = AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld;
        int subWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld;
        int level = AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel;
        // An index past the end of its list returns an empty string, which makes Start close the
        // dialog.
        if (AppFacade.Instance.GetDataManager().WordData.WordInfo.worldlist.Count <= world)
        {
            return string.Empty;
        }
        else if (AppFacade.Instance.GetDataManager().WordData.WordInfo.worldlist[world].subworldlist.Count <= subWorld)
        {
            return string.Empty;
        }
        else if (AppFacade.Instance.GetDataManager().WordData.WordInfo.worldlist[world].subworldlist[subWorld].gamelevellist.Count <= level)
        {
            return string.Empty;
        }

        GameLevel gameLevel = AppFacade.Instance.GetDataManager().WordData.WordInfo.worldlist[world].subworldlist[subWorld].gamelevellist[level];
        List<string> answers = XUtils.BuildListFromString<string>(DESEncrypt.DesDecrypt(gameLevel.answers), '|');

        string[] levelProgress = AppFacade.Instance.GetDataManager().LevelData.LevelProgress;
        string _ans = string.Empty;
        // With fewer progress entries than answers, the first answer is used; for example, 3
        // answers and 2 progress entries give answers[0].
        if (levelProgress.Length == 0 || levelProgress.Length < answers.Count)
        {
            _ans = answers[0];
        }
        else
        {
            // Otherwise the first progress entry containing '0' picks the answer at its index,
            // clamped to the last answer. With progress ["11","10"] and answers [A,B], i=1 gives
            // B. If no entry holds '0', the result is an empty string.
            for(int i = 0; i < levelProgress.Length; ++i)
            {
                if (levelProgress[i].Contains("0"))
                {
                    if (i >= answers.Count)
                        _ans = answers[answers.Count - 1];
                    else
                        _ans = answers[i];
                    break;
                }
            }
        }

        return _ans;
    }
}
